/*
 * Edits the item rows of one quote in a grid, keeping them in a DataTable stored in ViewState as
 * dtSale. One grid row at a time is turned into HTML inputs named text{column index}; each
 * postback reads those inputs back from Request.Form to validate them and recompute amounts, taxes
 * and discounts. Page_Load dispatches on one-shot keys (Session strSelectBelow, AddRowByEdit,
 * DeleteEdit, Event, fCess and the hiddenTxt field) to load, add, delete, edit or save, and
 * removes each key once it is handled. Values that must survive postbacks live in ViewState: the
 * quote number strSelectBelow, the material id BomID, the 税率 percentage fCess, the 折扣率 percentage
 * fAgio and the list price strPrice. Every database helper shares sqlConnection1, and every save
 * or delete ends in ShowAll, which reloads the grid; the column order built in create_below_Init
 * fixes which text{i} is which, for example text7 is 报价数量 and text8 is 报价单价.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// create_below 的摘要说明。
	/// </summary>
	/// 

	public class create_below : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose 16 bound columns are created in create_below_Init. The methods below
		/// overwrite single cell Text values with raw input markup, and the column index i of each
		/// cell becomes the input name text{i} that posts back through Request.Form.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection shared by every helper. Each helper calls Close before Open because
		/// SqlConnection.Open throws on a connection that is already open, while Close on a closed
		/// one does nothing; the pair stops a connection left open after an exception earlier in
		/// the request from blocking the next query.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Outcome flag for AddRow within one request: AddRow sets it to -1 when a validation
		/// cancels the row, and the strSaveAddRow branch of Page_Load resets it to 0 first and
		/// skips SaveAddRow when it reads -1.
		/// </summary>
		protected int iFlag = 0;
		/// <summary>
		/// Filled by InsProductByBomID only when the flag it reads is true; Page_Load copies it
		/// into Session["strProduct"]. A new page object is created per request, so the value never
		/// carries over between postbacks.
		/// </summary>
		protected string strProduct = null;
		/// <summary>
		/// 判断税率输入是否合理
		/// </summary>
		/// <param name="strCess"></param>
		/// <returns></returns>
		private bool InspectCess(string strCess)
		{
			// Returns true when at least one row of 基础信息_税率编号 has exactly this 税率, so callers can
			// reject a value that passes the format check but is not a known rate.
			bool b_Check = false;
			// float.Parse throws on empty or non-numeric text, so every caller first rejects an
			// empty value and runs InspectData on the same trimmed string before reaching this
			// line.
			float f_Cess = float.Parse(strCess);
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			// The parsed float is written into the query with its default formatting, so "13" and
			// "13.0" both become 13 and match the same stored rate.
			myCommand.CommandText = string.Format("select   税率编号   from   基础信息_税率编号  where  税率={0}",f_Cess);
			SqlDataReader myReader = myCommand.ExecuteReader();
			// Only existence matters; no column of the matching row is read.
			if(myReader.Read())
			{
				b_Check = true;
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return b_Check;
		}

		/// <summary>
		/// 判断物料编号是否存在
		/// </summary>
		/// <param name="strBomID"></param>
		/// <returns></returns>
		private bool InspectBomID(string strBomID)
		{
			// Existence check for a material id in 物料档案_基本档案. Callers pass the posted id already
			// trimmed, and the @BomID parameter compares it exactly.
			bool b_Check = false;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = "select  物料编号  from  物料档案_基本档案  where  物料编号=@BomID";
			myCommand.Parameters.Add(new SqlParameter("@BomID",strBomID));
			SqlDataReader myReader = myCommand.ExecuteReader();
			// One matching row or many both give true; no column value is used.
			if(myReader.Read())
			{
				b_Check = true;
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return b_Check;

		}


		/// <summary>
		/// Reads one price column from 物料档案_成本档案 for a material id. Only the flags "SalePrice"
		/// (参考售价) and "MinPrice" (最低售价) select a query, and every call in this class passes
		/// "SalePrice". Returns null when the material has no cost row and an empty string when the
		/// column is NULL, because DBNull.ToString() yields ""; UpdateByEdit then float.Parses the
		/// text and ShowAll stores it in a float column.
		/// </summary>
		private string GetPriceByBomID(string strBomID,string strFlag)
		{
			string strPrice = null;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			if(strFlag == "SalePrice")
			{
				myCommand.CommandText = "select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
				
			}
				//最低售价
			else if(strFlag == "MinPrice")
			{
				myCommand.CommandText = "select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			// The parameter is added once after the branch, so both flags share the same @BomID
			// binding.
			myCommand.Parameters.Add(new SqlParameter("@BomID",strBomID));
			SqlDataReader myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
                // Only the first matching row is used, even if the material had several cost rows.
                strPrice = myReader[0].ToString().Trim();
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return strPrice;
		}

		/// <summary>
		/// 检查数字输入是否合理
		/// </summary>
		/// <param name="strTemp"></param>
		/// <returns></returns>
		private bool InspectData(string strTemp)
		{
			// Accepts only unsigned decimal text: digits plus at most one dot that is neither the
			// first nor the last character. Examples: "12.5" and "120" pass; ".5", "5.", "1.2.3",
			// "-3" and "1,000" fail. An empty string passes because the loop never runs, so
			// callers test for "" separately before calling.
			int iFlagNum = 0;
			//判断数字输入是否合理
			int i;
			for(i = 0;i < strTemp.Length;i++)
			{
				if(!((strTemp[i] <= '9') && (strTemp[i] >= '0')))
				{
					// A non-digit survives only when it is a dot strictly inside the string; any
					// other character, or a dot at index 0 or at the last index, rejects at once.
					if(!((strTemp[i] == '.') && (i != 0) && (i < (strTemp.Length - 1))))
					{	
						return false;
					}

				}
				// Dots are counted instead of rejected on sight because the position test above
				// accepts each inner dot on its own; "1.2.3" passes it twice and is caught only by
				// the count of 2 below.
				if(strTemp[i] == '.')
				{
						iFlagNum ++;
				}
					
			}
			if(iFlagNum > 1)
			{
				return false;
			}
            return true;
		}

		/// <summary>
		/// A general lookup by material id: the flag chooses 物料规格 or 物料名称 from 物料档案_基本档案, 销售单位 from
		/// 物料档案_数量档案, or 参考售价 or 最低售价 from 物料档案_成本档案, where "Price" reads the same column as
		/// GetPriceByBomID with "SalePrice". Returns null if no row matches and "" for a NULL
		/// column; callers needing a number append + "" to turn null into "" before testing it.
		/// </summary>
		private string GetBomNameByBomID(string strBomID,string strFlag)
		{
			string strBomName = null;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			if(strFlag == "BomSpec")
			{
				myCommand.CommandText = "select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag == "BomName")
			{
				myCommand.CommandText = "select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag == "Unit")
			{
				myCommand.CommandText = "select  销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
			}
				//参考售价
			else if(strFlag == "Price")
			{
				myCommand.CommandText = "select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
				//最低售价
			else if(strFlag == "MinPrice")
			{
				myCommand.CommandText = "select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			// The parameter is bound after the branch so all five queries share the same @BomID.
			myCommand.Parameters.Add(new SqlParameter("@BomID",strBomID));
			SqlDataReader myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
                strBomName = myReader[0].ToString().Trim();
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return strBomName;
		}
		
		/// <summary>
		/// Reads 矩阵父项 and 产品系列 from 物料档案_设计档案 and returns the first as a bool. When it is true the
		/// second column is stored in strProduct as a side effect, which Page_Load forwards to
		/// Session before opening chooseitem.aspx; when it is false strProduct keeps its previous
		/// value.
		/// </summary>
		private bool InsProductByBomID(string strBomID)
		{
			bool b_Check = false;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			myCommand.CommandText = " select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
			myCommand.Parameters.Add(new SqlParameter("@BomID",strBomID));
			SqlDataReader myReader = myCommand.ExecuteReader();
			// The ToString() != "" test skips a NULL flag, since DBNull.ToString() is empty and
			// GetBoolean throws on a null value; a missing row or a NULL flag therefore returns
			// false. GetBoolean also needs the column to be a SQL bit.
			if(myReader.Read() && myReader[0].ToString() != "")
			{
				b_Check = myReader.GetBoolean(0);
				if(b_Check == true)
				{
					strProduct = myReader[1].ToString().Trim();
				}
			}
			myReader.Close();
			sqlConnection1.Close();
			return b_Check;
		}



		/// <summary>
		/// Re-renders the last row of dtSale as an input row while a new item is being added;
		/// Page_Load calls it on ordinary posts in add mode and AddRow calls it after a cancelled
		/// save. Each input is rebuilt from, in priority order, a one-shot Session value, the value
		/// just posted as text{i}, or a ViewState default, and the computed cells are recalculated
		/// from the posted text7 and text8. A rejected input is emptied and sets bFlag so the
		/// computed cells after it stay empty.
		/// </summary>
		protected void Update()
		{
			// Relies on ShowAll or AddRow having stored dtSale; with zero rows there is no row to
			// render.
			DataTable dt = (DataTable)ViewState["dtSale"];
			if(dt.Rows.Count == 0)
			{
				return ;
			}
			// Set when 报价数量 or 报价单价 is rejected. The computed columns come later in grid order
			// (报价金额 at 9, 含税单价 at 12, 税额 at 13, 价税合计 at 14, 折扣金额 at 15, after 报价数量 at 7 and 报价单价
			// at 8), so they see the flag and render empty instead of computing from rejected
			// text.
			bool bFlag = false;
			// Rebinding restores every row to plain bound text; only the last row is overwritten
			// with inputs afterwards, so earlier rows stay read-only.
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			int iRow = (int)dt.Rows.Count;
			// Index of the last row, the one AddRow appended: 3 stored items plus the new one
			// gives Count 4 and iRow 3.
			iRow --;
			for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{

						// The displayed row number is the row count, so the new row shows 4 in the
						// example above. The input is disabled, and browsers do not post disabled
						// inputs, so text0 never comes back.
						int iRowNum = dt.Rows.Count;
					    ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  disabled  name=\"text{0}\" value=\"{1}\" >",i.ToString(),iRowNum.ToString());

				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
				{
					// A material id in Session wins over the posted text. It is copied to
					// ViewState BomID, which the 报价单价 branch and AddRow read, and it is removed
					// only after the loop so it applies to this one render.
					if(Session["BomID"] != null)
					{
						// StateBag.Add replaces any existing value for the key, so the repeated
						// Add calls in this class overwrite earlier values instead of failing.
						ViewState.Add("BomID",Session["BomID"].ToString());
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["BomID"].ToString()));
					}

						//检查物料编号是否存在
					else if(Request.Form[string.Format("text{0}",i.ToString())] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						// The posted id is checked against 物料档案_基本档案; an unknown id is reported,
						// the input is emptied, and ViewState BomID keeps whatever it held before.
						if(InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
						}
						else
						{
							// Only a known id becomes ViewState BomID, which the 最低售价 check and
							// AddRow's price lookups use.
							ViewState.Add("BomID",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());

						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}

					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
					}
				}
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称") && (Request.Form[string.Format("text{0}",i-1)] != null) && (Request.Form[string.Format("text{0}",i-1)].ToString() != ""))
				{
					// Column i-1 is grid column 1 (物料编号), so the name comes from the id the
					// browser just posted, not from ViewState BomID. It is HtmlEncoded because it
					// goes into the value and title attributes; an unknown id returns null, which
					// formats as an empty value.
					string strName = HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",i-1)].ToString().Trim(),"BomName"));
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strName,strName);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}

				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格") && (Request.Form[string.Format("text{0}",i-2)] != null) && (Request.Form[string.Format("text{0}",i-2)].ToString() != ""))
				{
					// Same lookup for 物料规格; i-2 again reaches column 1 (3 - 2).
					string strName = HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",i-2)].ToString().Trim(),"BomSpec"));
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strName,strName);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位" && Session["strUnit"] != null)
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["strUnit"].ToString()));
					// A unit placed in Session takes priority, is cached in ViewState strUnit for
					// later posts and for AddRow, and is removed from Session so it applies once.
					ViewState.Add("strUnit",Session["strUnit"].ToString());
					Session.Remove("strUnit");
				}
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位") && (Request.Form[string.Format("text{0}",i-3)] != null))
				{
					string strName = null;
					// The unit is looked up from the posted id (column i-3, which is 1) only while
					// nothing is cached; once ViewState strUnit is set, later posts reuse it
					// without querying. Unlike the other lookups this branch also runs when the
					// posted id is empty.
					if(ViewState["strUnit"] == null)
					{
						strName = GetBomNameByBomID(Request.Form[string.Format("text{0}",i-3)].ToString().Trim(),"Unit");
						ViewState.Add("strUnit",strName);
					}
					else
					{
						strName = ViewState["strUnit"].ToString();
					}
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),strName);
				}

				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价") && (Request.Form[string.Format("text{0}",i-4)] != null) && (Request.Form[string.Format("text{0}",i-4)].ToString() != ""))
				{
					// Column i-4 is column 1 (5 - 4). The list price read here becomes ViewState
					// strPrice, which the 报价单价 branch uses for its default price; 定价 (index 5) is
					// handled before 报价单价 (index 8), so that value is current for this post. The
					// input is disabled and never posts back.
					string strName = GetBomNameByBomID(Request.Form[string.Format("text{0}",i-4)].ToString().Trim(),"Price");
					ViewState.Add("strPrice",strName);
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",i.ToString(),strName);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",i.ToString());
				}
			
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量") && (Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
				{
					//验证数字输入是否合理
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						// A rejected 报价数量 is reported, its input emptied, and bFlag keeps the
						// computed cells of this render empty.
						JSUtil.Alert(this,"您输入的报价数量有误！");
						bFlag = true;
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
					}
					else
					{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					// With a known material and list price and an empty posted 报价单价, a default
					// price is proposed from the list price and fAgio. The default goes only into
					// this input; the computed columns below read the posted text8, which was
					// empty, so they fill in on the next post.
					if((ViewState["BomID"] != null) && (ViewState["strPrice"] != null) && (Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() == ""))
					{
						// fAgio is the percentage of the list price that is charged: list price
						// "200" with fAgio 90 gives 200 × 90 / 100 = 180. The cast needs ViewState
						// fAgio to hold a boxed float, which every writer of that key stores.
						float yh = ((float.Parse(ViewState["strPrice"].ToString()))) * (((float)ViewState["fAgio"])/100);
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),yh.ToString());
					}
					else
					{
						//验证数字输入是否合理
						if((ViewState["BomID"] != null) && (Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
						{
							if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
							{
								JSUtil.Alert(this,"您输入的报价单价有误！");
								((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
								bFlag = true;
							}
								//检查是否低于最低售价
							else
							{
								// Appending "" turns a null result (no cost row) into "", and an
								// empty or NULL 最低售价 becomes a floor of 0, so any non-negative
								// price passes.
								string strMinPrice = GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice") + "";
								float fPrice = strMinPrice == "" ? 0F : float.Parse(strMinPrice);
								// A well-formed price below the floor is rejected: floor "150"
								// with posted "140" alerts, empties the input and sets bFlag.
								// "150" itself is accepted because the test is strictly less-than.
								if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) < fPrice)
								{
									JSUtil.Alert(this,"此物料的报价单价不允许小于其最低售价！");
									((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
									bFlag = true;
								}
									
								else
								{
									((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
								}
							}
						}
						else
						{
							((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
						}
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// A non-empty posted 税率 goes through the steps below; an empty one falls back
					// to ViewState fCess, so fCess must already hold a value from
					// GetDataByClientID or EditRow.
					if(Request.Form[string.Format("text{0}",i.ToString())] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					// strChooseCess is set by Page_Load when a rate arrives through Session fCess;
					// the chosen fCess is then shown in place of the posted text, and the flag is
					// cleared so the next post reads the input normally.
					if(ViewState["strChooseCess"] != null)
					{
						ViewState.Remove("strChooseCess");
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
					}
					else
					{
						//确认数字输入是否合理
						if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
						}
						else
						{
							//检查税率是否存在
							if(InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
								
								//保存此次用户选择或输入的税率
								float yh = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
								// Only a rate that is numeric and present in 基础信息_税率编号 replaces
								// fCess; a malformed or unknown rate is quietly swapped back to
								// the previous fCess with no alert. Because 税率 (index 10) precedes
								// 含税单价, 税额 and 价税合计, those columns use the new rate in this same
								// render.
								ViewState.Add("fCess",yh);
							}
						}
					}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
					}
				}
				
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					//获取产品配制
                    if(Session["strProductItem"] != null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["strProductItem"].ToString().Trim()));
						// The Session configuration fills the read-only input once and is removed.
						// Afterwards the input keeps the value by posting it back, since readOnly
						// inputs, unlike disabled ones, are submitted.
						Session.Remove("strProductItem");
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率") && (Request.Form[string.Format("text{0}",i.ToString())] != null ) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
				{
					//确认数字输入是否合理
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						// A malformed 折扣率 is reported and the input reverts to the previous
						// ViewState fAgio, which stays unchanged.
						JSUtil.Alert(this,"您输入的折扣率有误！");
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
					}
						//保存此次得到的折扣率
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
						// A valid 折扣率 becomes the new fAgio; at index 6 it precedes 报价单价 (8) and
						// 折扣金额 (15), so both use it in this render. InspectData has already ruled
						// out signs, letters and stray dots, so float.Parse succeeds.
						ViewState.Add("fAgio",float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额") && (Request.Form[string.Format("text{0}",i-2)].ToString().Trim() != "") && (Request.Form[string.Format("text{0}",i-1)].ToString().Trim() != "") )
				{
					// Any rejection earlier in the loop leaves the amount empty instead of
					// computing it from rejected text.
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// text{i-2} is text7 (报价数量) and text{i-1} is text8 (报价单价), so the local
						// names read the other way round; the product is the same, e.g. 10 × 180 =
						// 1800.
						float fPrice = float.Parse(Request.Form[string.Format("text{0}",i-2)].ToString().Trim());
						float fCount = float.Parse(Request.Form[string.Format("text{0}",i-1)].ToString().Trim());
						float yh = fPrice * fCount;
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),yh.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额") && (Request.Form["text8"].ToString() != "") && (Request["text7"].ToString() != "") )
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// 税额 = 报价单价 (text8) × 报价数量 (text7) × fCess / 100, e.g. 180 × 10 × 13 / 100
						// = 234.
						float yh = (float.Parse(Request.Form[string.Format("text8")].ToString())) * (float.Parse(Request.Form[string.Format("text7")].ToString())) * ((float.Parse(ViewState["fCess"].ToString()))/100);
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),yh.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额") 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" ) && (Request.Form["text8"] != null) && (Request["text8"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// 含税单价 = 报价单价 × (1 + fCess / 100): 180 with fCess 13 gives 180 × 1.13 =
						// 203.4. The unboxing cast needs fCess stored as a float, which every
						// writer of that key does.
						float yh = 1 + ((float)ViewState["fCess"])/100;
						float hs = (float.Parse(Request.Form["text8"].ToString().Trim()))*yh;
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),hs.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" )
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}

				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" ) && (Request.Form["text7"] != null) && (Request["text7"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
						//折扣金额：数量*定价*折扣率
					else if(ViewState["BomID"] != null)
					{
						// cd is the share of the list price given up: fAgio 90 gives (100 - 90) /
						// 100 = 0.1. The list price is read again from 物料档案_成本档案 rather than from
						// strPrice, so quantity 10 with list price 200 gives 折扣金额 10 × 200 × 0.1 =
						// 200.
						float cd = (100 - (float.Parse(ViewState["fAgio"].ToString())))/100;
						float fPrice = float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"Price"));
						float je = (float.Parse(Request.Form["text7"].ToString().Trim()))*fPrice * cd;
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),je.ToString());
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\" name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额") 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计") && (Request.Form["text7"].ToString() != "") && (Request["text8"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// 价税合计 = 报价数量 × 报价单价 × (1 + fCess / 100): 10 × 180 × 1.13 = 2034, which
						// equals 报价金额 plus 税额 (1800 + 234).
						float yh = 1 + ((float)ViewState["fCess"])/100;
						float jshj = (float.Parse(Request.Form["text7"].ToString().Trim())) * (float.Parse(Request.Form["text8"].ToString())) * yh;
						((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),jshj.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
			}
			// Session BomID is cleared only after the whole loop, so it is consumed once although
			// it was read inside the 物料编号 branch.
			if(Session["BomID"] != null)
			{
				Session.Remove("BomID");
			}
		
		}
		
		/// <summary>
		/// 完成编辑项更新后的数据转输出处理
		/// </summary>
		protected void UpdateByEdit()
		{
			// Re-renders the row of a stored item being edited on ordinary postbacks; ViewState
			// iSelection, set by EditRow, names the grid item, and without it there is nothing to
			// do. Unlike Update it does not rebind: it rewrites cells of the item ASP.NET restored
			// from view state, and it touches only the editable and computed columns, so 物料编号,
			// 物料名称, 物料规格, 单位 and 定价 stay as they were.
			if(ViewState["iSelection"] == null)
			{
				return;
			}
			int DataGridIndex = (int)ViewState["iSelection"];
			// Same role as in Update: a rejected 报价数量 or 报价单价 sets it, and the computed columns
			// later in grid order then render empty.
			bool bFlag = false;
			for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// 报价数量 is only format-checked here; an empty post just renders an empty input, and
				// SaveEditRow later refuses to save without it.
				if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量") && (Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
				{
					//验证数字输入是否合理
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						JSUtil.Alert(this,"您输入的报价数量有误！");
						bFlag = true;
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
					}
					else
					{
					    ((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					//如果不点击任何一个单元格，退出编辑行模式，就直接把报价单价给上个定价
					if((ViewState["strPrice"] != null) && (Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() == ""))
					{
						//定价,保存在此至ViewState中
						float yh = ((float.Parse(ViewState["strPrice"].ToString()))) * (((float)ViewState["fAgio"])/100);
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),yh.ToString());
					}
					else if((Request.Form[string.Format("text{0}",i.ToString())] != null) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
					{
						//验证数字输入是否合理
						if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,"您输入的报价单价有误！");
							((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
							bFlag = true;
						}
							//检查报价单价是否小于最低售价
						else
						{
							// ViewState BomID, set by EditRow, selects the 最低售价 floor; a missing
							// or NULL value becomes 0, and a price equal to the floor is kept
							// because the comparison is strictly less-than.
							string strMinPrice = GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice") + "";
							float fMinPrice = strMinPrice == "" ? 0F : float.Parse(strMinPrice);
							if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) < fMinPrice)
							{
								JSUtil.Alert(this,"此物料的报价单价不允许小于其最低售价！");
								((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());			
								bFlag = true;
							}
							else
							{
								((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
							}
						}
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH:100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
					}
					
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// Same three-step 税率 handling as Update: a rate chosen through Session fCess
					// is shown once, a malformed or unknown posted rate silently reverts to the
					// current fCess, and a valid known rate replaces fCess before the computed
					// columns read it. EditRow seeds fCess from the row's stored rate, so the
					// fallback has a value while editing.
					if(Request.Form[string.Format("text{0}",i.ToString())] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						if(ViewState["strChooseCess"] != null)
						{
							ViewState.Remove("strChooseCess");
							((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
						}
						else
						{
							//确认数字输入是否合理
							if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
							{
								((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
							}
							else
							{
								//检查税率是否存在
								if(InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
								{
									((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
								}
								else
								{
									((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
								
									//保存此次用户选择或输入的税率
									float yh = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
									ViewState.Add("fCess",yh);
								}
							}
						}
					}
					else
					{
							((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"].ToString());
					}
				}
				
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					//获取产品配制
					if(Session["strProductItem"] != null)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly   ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["strProductItem"].ToString().Trim()));
						// Consumed once; afterwards the readOnly input posts its own value back,
						// so the configuration survives later posts.
						Session.Remove("strProductItem");
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())] != null && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
					}
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率") && (Request.Form[string.Format("text{0}",i.ToString())] != null ) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
				{
					//确认数字输入是否合理
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						JSUtil.Alert(this,"您输入的折扣率有误！");
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
					}
						//保存此次得到的折扣率
					else
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
						// A valid 折扣率 replaces fAgio, which the 折扣金额 formula below and the next
						// default price both use.
						ViewState.Add("fAgio",float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额") && (Request.Form[string.Format("text{0}",i-2)] != null) && (Request.Form[string.Format("text{0}",i-1)] != null) && (Request.Form[string.Format("text{0}",i-2)].ToString().Trim() != "") && (Request.Form[string.Format("text{0}",i-1)].ToString().Trim() != "") )
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// The posted 报价数量 (text7) and 报价单价 (text8) are found by offset from column
						// 9, so moving either column would change which inputs are multiplied.
						float fPrice = float.Parse(Request.Form[string.Format("text{0}",i-2)].ToString().Trim());
						float fCount = float.Parse(Request.Form[string.Format("text{0}",i-1)].ToString().Trim());
						float yh = fPrice * fCount;
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),yh.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额") && (Request.Form[string.Format("text8")] != null) && (Request.Form["text7"] != null) && (Request.Form["text8"].ToString() != "") && (Request["text7"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// Uses the posted values, not those rendered earlier in this loop, so a
						// default price just proposed for an empty 报价单价 reaches 税额 only on the
						// next post.
						float yh = (float.Parse(Request.Form[string.Format("text8")].ToString())) * (float.Parse(Request.Form[string.Format("text7")].ToString())) * ((float.Parse(ViewState["fCess"].ToString()))/100);
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),yh.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额") 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
			
				else if(( DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" ) && (Request.Form["text8"] != null) && (Request["text8"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// fCess is parsed through ToString here rather than unboxed; both forms
						// work because every writer of that key stores a float.
						float yh = 1 + ((float.Parse(ViewState["fCess"].ToString()))/100);
						float hs = (float.Parse(Request.Form["text8"].ToString().Trim()))*yh;
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),hs.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" ) 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" ) && (Request.Form["text7"] != null) && (Request["text7"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH:100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
						//折扣金额：数量*定价*折扣率
					else
					{
						float cd = (100 - (float.Parse(ViewState["fAgio"].ToString())))/100;
						// GetPriceByBomID with "SalePrice" reads the same 参考售价 column as Update's
						// GetBomNameByBomID with "Price", so both paths compute 折扣金额 from the same
						// list price.
						float fPrice = float.Parse(GetPriceByBomID(ViewState["BomID"].ToString(),"SalePrice"));
						float je = (float.Parse(Request.Form["text7"].ToString().Trim()))*fPrice * cd;
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),je.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额") 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计") && (Request.Form["text7"] != null) && (Request.Form["text8"] != null) && (Request.Form["text7"].ToString() != "") && (Request["text8"].ToString() != ""))
				{
					if(bFlag)
					{
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						// Same 价税合计 formula as Update; quantity 5, price 40 and fCess 13 give 5 ×
						// 40 × 1.13 = 226.
						float yh = 1 + ((float.Parse(ViewState["fCess"].ToString()))/100);
						float jshj = (float.Parse(Request.Form["text7"].ToString().Trim())) * (float.Parse(Request.Form["text8"].ToString())) * yh;
						((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),jshj.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[DataGridIndex]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH:100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
			}
		
		}
		

	
		/// <summary>
		/// Loads every item of the quote in ViewState strSelectBelow into a new DataTable, binds
		/// the grid and stores the table as dtSale, replacing any row being added or edited.
		/// Loading a quote, a successful delete, both exit events and both successful saves end
		/// here, so this is where the grid returns to plain text.
		/// </summary>
		private void ShowAll()
		{
			// Without a selected quote there is nothing to load and the grid keeps its current
			// rows.
			if(ViewState["strSelectBelow"] == null)
			{
				return ;
			}

            
			DataSet dsDataSetAll = new DataSet();
			DataTable DataTableOrder;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
			SqlCommand myCommand = new SqlCommand();
			myDataAdapter.SelectCommand = myCommand;
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			// Select list in DataTable column order. 物料编号 is qualified with the item table because
			// both joined tables have that column, and the alias keeps the DataTable column named
			// 物料编号 at index 1, which EditRow, DeleteRecord and the others read as Rows[i][1].
			string[] strArray={"行号","销售订单_报价子表.物料编号  as  物料编号","物料名称","物料规格","单位","折扣率","报价数量","报价单价","报价金额","税率","产品配制","含税单价","税额","价税合计","折扣金额"};
			// The list is comma-joined: the first element here, each later one prefixed by a
			// comma, giving "select 行号,销售订单_报价子表.物料编号  as  物料编号,物料名称,...".
			myCommand.CommandText = "select "+strArray[0];
			
			int i;
			for(i = 1;i <= strArray.GetUpperBound(0);i++)
			{
				myCommand.CommandText = myCommand.CommandText +"," + strArray[i];
			}
			// The INNER JOIN with 物料档案_基本档案 supplies 物料名称 and 物料规格; an item whose material id has
			// no basic-archive row does not appear in the result.
			myCommand.CommandText+=" FROM  销售订单_报价子表 INNER JOIN  物料档案_基本档案 ON 销售订单_报价子表.物料编号 = 物料档案_基本档案.物料编号  where  报价单号=@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strSelectBelow"].ToString()));
			// Fill uses the connection opened above and leaves it open, which is why it is closed
			// explicitly afterwards.
			myDataAdapter.Fill(dsDataSetAll);
			DataTableOrder = dsDataSetAll.Tables[0];
			this.sqlConnection1.Close();

			// 定价 has no column in the item table, so it is appended as a float column at DataTable
			// index 15 and filled row by row from 物料档案_成本档案. The grid still shows it fifth because
			// bound columns match by DataField name, not by position.
			DataColumn myColumnConfigRow = new DataColumn("定价",typeof(float));
			DataTableOrder.Columns.Add(myColumnConfigRow);
			for(int j = 0; j < ((DataTable)(DataTableOrder)).Rows.Count;j++)
			{
			// One query per row, using the trimmed material id from column 1.
			DataTableOrder.Rows[j]["定价"] = GetPriceByBomID((DataTableOrder.Rows[j][1].ToString().Trim()),"SalePrice");
			}
			DataGridPro1.DataSource = DataTableOrder;
			DataGridPro1.DataBind();
			// dtSale is the working copy that AddRow, Update, EditRow, DeleteRecord and SaveAddRow
			// read and change across postbacks.
			ViewState.Add("dtSale",DataTableOrder);

		}

		/// <summary>
		/// Turns the grid row whose material id was last clicked into inputs for editing. It
		/// consumes ViewState strDataGridSelection, records the id as BomID and the row index as
		/// iSelection for UpdateByEdit and SaveEditRow, and seeds strPrice, fCess and fAgio from
		/// the row's current cell text before replacing those cells with input markup.
		/// </summary>
		private void EditRow()
 		{
			
			string strBomID = null;
			int iSelection = -1;
			// A selection exists only if DataGridPro1_OnSelectionChanged stored an id on an
			// earlier post.
			if(ViewState["strDataGridSelection"] == null)
			{
				return;
			}
			strBomID = ViewState["strDataGridSelection"].ToString();
			ViewState.Add("BomID",ViewState["strDataGridSelection"].ToString());
			// Removed so the same selection is not reused by a later delete or edit.
			ViewState.Remove("strDataGridSelection");
			
		    DataTable dt = (DataTable)ViewState["dtSale"];
			for(int i = 0;i < ((DataTable)(dt)).Rows.Count;i++)
			{
				// First row whose column 1 equals the selected id; AddRow rejects duplicate ids
				// within a quote, so the first match is the only one. The code below relies on a
				// match, since iSelection stays -1 otherwise.
				if(dt.Rows[i][1].ToString().CompareTo(strBomID) == 0)
				{
					iSelection = i;
					ViewState.Add("iSelection",iSelection);
					break;
				}
			}
			// Only the editable and computed columns become inputs; 行号, 物料编号, 物料名称, 物料规格 and 单位
			// stay text, so the material of a stored item cannot change while editing.
			for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				//定价
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
				{

					// 定价 stays text, but its value is kept as ViewState strPrice so UpdateByEdit
					// can propose a default 报价单价 from it.
					ViewState.Add("strPrice",((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.Trim().ToString());
					
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  name=\"text{0}\"  onblur=\"Blur()\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
		
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  name=\"text{0}\"  onblur=\"Blur()\"  value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());

				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// The stored 税率 becomes fCess before the cell is overwritten, so later
					// fallbacks and formulas start from this row's rate; float.Parse needs the
					// cell to hold numeric text.
					ViewState.Add("fCess",float.Parse(((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.Trim().ToString()));
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{	
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly    ondblclick=\"dblclick3()\"   name=\"text{0}\"   value=\"{1}\" >",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());

				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
				
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					// Same for 折扣率: the row's stored percentage becomes fAgio, so "90" makes
					// default prices 90% of the list price.
					ViewState.Add("fAgio",float.Parse(((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.Trim().ToString()));
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" )
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" )
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\">",i.ToString(),((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[i].Text.ToString());
				}
			}
			
		
		}


		/// <summary>
		/// Writes the posted inputs of the row being edited back to 销售订单_报价子表 in one parameterized
		/// UPDATE, keyed by ViewState BomID and the quote number strSelectBelow. Returns -1 on
		/// missing state, a failed check or a database error, leaving the row in edit mode, and 0
		/// otherwise; Page_Load reloads the grid only on 0.
		/// </summary>
		private int SaveEditRow()
		{
			// These three keys exist only while a row is being edited (EditRow sets them); without
			// them there is nothing to save.
			if(ViewState["fCess"] == null || ViewState["fAgio"] == null || ViewState["BomID"] == null)
			{
				return -1;
			}
			// Accumulates the SET list; if no column contributes it stays null, nothing is written
			// and 0 is still returned.
			string strTemp = null;
			SqlCommand myCommand = new SqlCommand();
			for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				//报价数量
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					//检查数量的合理性
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString()) == false)
					{
						JSUtil.Alert(this,"您输入的报价数量有误！");
						return -1;
					}
					// 报价数量 must be non-empty and numeric; it is sent as text and SQL Server
					// converts it to the column type.
					strTemp = strTemp + ", 报价数量= @Qty";
					myCommand.Parameters.Add(new SqlParameter("@Qty",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					// An empty 报价数量 blocks the whole save before any SQL runs.
					JSUtil.Alert(this,"报价数量不允许为空！");
					return -1;
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "" )
				{
					// Empty 报价单价, 税额 and the other computed fields are simply left out of the SET
					// list, so their stored values remain.
					strTemp = strTemp + ", 报价单价= @Price";
					myCommand.Parameters.Add(new SqlParameter("@Price",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					strTemp = strTemp + ", 税额= @Tax";
					myCommand.Parameters.Add(new SqlParameter("@Tax",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "" )
				{
					// Only this fragment has no leading comma because 折扣率 is grid column 6, the
					// first contributing column in loop order; a full edit yields " 折扣率= @Agio,
					// 报价数量= @Qty, 报价单价= @Price, 报价金额 = @Amount, 税率= @Cess, ...".
					strTemp = strTemp + " 折扣率= @Agio";
					myCommand.Parameters.Add(new SqlParameter("@Agio",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率" )
				{
					// 税率 is mandatory and gets the same three checks as on entry: not empty,
					// numeric format, present in 基础信息_税率编号; the first failure returns -1.
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() == "")
					{
						JSUtil.Alert(this,"税率不允许为空！");
						return -1;
					}
					//检验税率输入是否合理
					if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						JSUtil.Alert(this,"您输入的税率有误！");						
						return -1;
					}
					//检验税率是否存在
					if(InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
					{
						JSUtil.Alert(this,"您输入的税率有误！");						
						return -1;
					}
					// The rate text goes to SQL as a string parameter; InspectCess has just
					// confirmed it parses as a float.
					strTemp = strTemp + ", 税率= @Cess";
					myCommand.Parameters.Add(new SqlParameter("@Cess",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					strTemp = strTemp + ", 产品配制= @Product";
					// The configuration text is trimmed before saving, while the numeric fields
					// are sent exactly as posted.
					myCommand.Parameters.Add(new SqlParameter("@Product",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					strTemp = strTemp + ", 报价金额 = @Amount";
					myCommand.Parameters.Add(new SqlParameter("@Amount",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					strTemp = strTemp + ", 含税单价= @TaxPrice";
					myCommand.Parameters.Add(new SqlParameter("@TaxPrice",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
				{
					strTemp = strTemp + ", 价税合计= @Total";
					myCommand.Parameters.Add(new SqlParameter("@Total",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "" )
				{
					strTemp = strTemp + ", 折扣金额= @AgioAmount";
					myCommand.Parameters.Add(new SqlParameter("@AgioAmount",Request.Form[string.Format("text{0}",i.ToString())].ToString()));
				}
			}
			if(strTemp != null)
			{
				myCommand.Connection = this.sqlConnection1;
				this.sqlConnection1.Close();
				this.sqlConnection1.Open();
				// The SET list is placed right after "set" with no separator of its own; the
				// leading space of the 折扣率 fragment supplies it.
				myCommand.CommandText = string.Format(" update  销售订单_报价子表  set{0}  where  物料编号=@BomID and 报价单号=@QuoteID",strTemp);
				myCommand.Parameters.Add(new SqlParameter("@BomID",ViewState["BomID"].ToString()));
				// Material id and quote number together identify one item, since a material
				// appears at most once per quote.
				myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strSelectBelow"].ToString()));
				try
				{
					myCommand.ExecuteNonQuery();
					// The log call sits inside the try, so a logging failure is reported like a
					// database error and returns -1 even though the UPDATE has already run.
					DBUtil.WriteLog(Session["uid"].ToString(),
						Request.UserHostAddress,
						285,null,"修改报价记录项成功！");
				}
				catch(Exception e)
				{
					// The exception message is appended to the alert, and the connection is closed
					// before returning so the next helper starts from a closed connection.
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
					this.sqlConnection1.Close();
					return -1;
				}
				this.sqlConnection1.Close();
			}
			return 0;
		}
	

		/// <summary>
		/// True if any row of dtSale already holds this id in column 1, compared with CompareTo
		/// against the trimmed stored value. The row being added has an empty id until AddRow
		/// writes strID after all checks, so it never matches itself.
		/// </summary>
		private bool InspectRepeatBomID(string strBomID)
		{
			DataTable dt = (DataTable)ViewState["dtSale"];
			for(int i = 0; i < dt.Rows.Count;i++)
			{
				if(strBomID.CompareTo(dt.Rows[i][1].ToString().Trim()) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends a new item row or, in save mode, finalizes it. When text1 was posted, the
		/// current last row of dtSale is validated column by column and filled from the posted
		/// inputs; then, unless ViewState SaveAddRow is set, a blank row is appended and rendered
		/// as inputs. In save mode the filled row is rebound without adding another, so SaveAddRow
		/// can insert that last row; any failed check sets iFlag to -1 and re-renders the inputs
		/// through Update.
		/// </summary>
		private void AddRow()
		{
			// A leftover grid selection is dropped so a later delete or edit cannot target a row
			// picked before the add began.
			if(ViewState["strDataGridSelection"] != null)
			{
				ViewState.Remove("strDataGridSelection");
			}
			string strID = null;
			bool bCancelFlag = false;
			DataTable dt = (DataTable)ViewState["dtSale"];
			// Row count including the row being added, so iRow - 1 indexes that row.
			int iRow = ((DataTable)(dt)).Rows.Count;
			// text1 is the 物料编号 input (grid column 1); its presence means an add row was on the
			// posted form.
			if(Request.Form["text1"] != null)
			{
				// Columns are visited in grid order and every failed check breaks out at once, so
				// later columns are neither validated nor copied; an empty 物料编号, for example,
				// stops the loop before 报价数量 is read.
				for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{	
						//保存记录
						dt.Rows[iRow-1]["行号"] = iRow;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
					{
						//确认物料编号是否填写
						if(Request.Form[string.Format("text{0}",i.ToString())] == null || Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							// Checks on the id run in order: empty, unknown in 物料档案_基本档案, already
							// present in dtSale.
							JSUtil.Alert(this,"物料编号不允许为空！");
							bCancelFlag = true;
							break;
						}
						//判断物料编号是否存在
						else if(InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())== false)
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							bCancelFlag = true;
							break;
						}	
						//判断物料编号是否重复
						else if(iRow != 1 && InspectRepeatBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == true)
						{
							// Reached when the id already appears in dtSale; with only one row
							// (iRow == 1) the test is skipped because the new row has nothing to
							// collide with.
							JSUtil.Alert(this,"您输入的物料编号重复！");
							bCancelFlag = true;
							break;
						}
						//保存记录
						strID = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
					{
						//保留物料名称
						dt.Rows[iRow-1]["物料名称"] = GetBomNameByBomID(dt.Rows[iRow-1][i-1].ToString(),"BomName");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
					{
						//保留物料规格
						dt.Rows[iRow-1]["物料规格"] = GetBomNameByBomID(dt.Rows[iRow-1][i-2].ToString(),"BomSpec");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
					{
						// Prefers the unit cached in ViewState strUnit by Update, which may have
						// come from a Session choice, and otherwise looks it up by the row's
						// column 1 (i - 3 = 1).
						if(ViewState["strUnit"] != null)
						{
							dt.Rows[iRow-1]["单位"] = ViewState["strUnit"].ToString();
						}
						else
						{
							dt.Rows[iRow-1]["单位"] = GetBomNameByBomID(dt.Rows[iRow-1][i-3].ToString(),"Unit");
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
					{
						//保留定价
						dt.Rows[iRow-1]["定价"] = GetBomNameByBomID(ViewState["BomID"].ToString(),"Price");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
					{
						//确认数量是否输入
						if(Request.Form[string.Format("text{0}",i.ToString())] == null || Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							// 报价数量 is required, must pass InspectData, and is stored as trimmed
							// text.
							JSUtil.Alert(this,"报价数量不允许为空！");
							bCancelFlag = true;
							break;
						}
						//检查数量的合理性
						if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,string.Format("您输入的{0}有误！",((DataTable)(dt)).Columns[i].Caption.ToString()));
							bCancelFlag = true;
							break;
						}
						//保存记录
						dt.Rows[iRow-1]["报价数量"] = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
					{
						//确认是否输入
						if(Request.Form[string.Format("text{0}",i.ToString())] == null || Request.Form[string.Format("text{0}",i.ToString())].ToString() == "")
						{
							// 报价单价 is required, must pass InspectData, and must not fall below
							// 最低售价.
							JSUtil.Alert(this,"报价单价不能为空！");
							bCancelFlag = true;
							break;
						}
						//检查数值录入的合理性
						if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,string.Format("您输入的{0}有误！",((DataTable)(dt)).Columns[i].Caption.ToString()));
							bCancelFlag = true;
							break;
						}
						//检查报价单价是否低于最低售价
						if((GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice")+"")!="" && float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString())< float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice")))
						{
							// Reached when 最低售价 exists and the posted price is strictly below it,
							// e.g. floor 150 and price 149.5; an empty or NULL floor skips the
							// check.
							JSUtil.Alert(this,"报价单价不能小于最低售价！");
							bCancelFlag = true;
							break;
						}
						//保存记录
						dt.Rows[iRow-1]["报价单价"] = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
					{
						//报价金额=数量*报价单价
						float fPrice = float.Parse(Request.Form[string.Format("text{0}",i-2)].ToString().Trim());
						// text7 (报价数量) and text8 (报价单价) were already validated in this loop, since
						// columns 7 and 8 precede 9, so both parse; 10 × 180 gives 报价金额 1800.
						float fCount = float.Parse(Request.Form[string.Format("text{0}",i-1)].ToString().Trim());
						dt.Rows[iRow-1]["报价金额"] = fPrice * fCount;
					}
					else if((DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率" ) && (Request.Form[string.Format("text{0}",i.ToString())].ToString() != ""))
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim() == "")
						{
							JSUtil.Alert(this,"税率不允许为空！");
							bCancelFlag = true;
							break;
						}
						//检验税率输入是否合理
						if(InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,"您输入的税率有误！");	
							bCancelFlag = true;
							break;
						}
						//检验税率是否存在
						if(InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()) == false)
						{
							JSUtil.Alert(this,"您输入的税率有误！");		
							bCancelFlag = true;
							break;
						}
						//保存记录
						float fCess = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						// Only a non-empty, numeric and known rate is written to the row; an empty
						// posted 税率 skips this branch and leaves the cell empty.
						dt.Rows[iRow-1]["税率"] = fCess;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						//如果是矩阵，添加
						if(InsProductByBomID(Request.Form["text1"].ToString().Trim()) == true)
						{
							// The configuration is kept only when the posted material is flagged
							// in 物料档案_设计档案; otherwise the posted text is dropped. The call also
							// refreshes strProduct.
							dt.Rows[iRow-1]["产品配制"] = Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率" && Request.Form[string.Format("text{0}",i.ToString())].ToString() != "")
					{
						dt.Rows[iRow-1]["折扣率"] = float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
					{
						// An empty 折扣率 input falls back to the client default held in fAgio.
						dt.Rows[iRow-1]["折扣率"] = (float)ViewState["fAgio"];
					}

					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
					{
						// 税额 = text7 × text8 × fCess / 100 using ViewState fCess, which Update set
						// from the 税率 input on earlier posts; the 税率 branch above writes only the
						// DataTable cell.
						dt.Rows[iRow-1]["税额"] = (float.Parse(Request.Form["text7"].ToString())) * (float.Parse(Request.Form["text8"].ToString())) * ((float.Parse(ViewState["fCess"].ToString()))/100);

					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" )
					{
						// 含税单价 = text8 × (1 + fCess / 100), the same formula Update displayed.
						float yh = 1 + ((float)ViewState["fCess"])/100;
						float hs = (float.Parse(Request.Form["text8"].ToString().Trim()))*yh;
						dt.Rows[iRow-1]["含税单价"] = hs;

					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" )
					{
						//折扣金额：数量*定价*折扣率
						float cd = (100 - (float.Parse(ViewState["fAgio"].ToString())))/100;
						// The list price is read from 物料档案_成本档案 for ViewState BomID: quantity 10,
						// list price 200 and fAgio 90 give 10 × 200 × 0.1 = 200.
						float fPrice = float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"Price"));
						float je = (float.Parse(Request.Form["text7"].ToString().Trim()))*fPrice * cd;
						dt.Rows[iRow-1]["折扣金额"] = je;

					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
					{
						// 价税合计 = text7 × text8 × (1 + fCess / 100), the same formula Update
						// displayed.
						float yh = 1 + ((float)ViewState["fCess"])/100;
						float jshj = (float.Parse(Request.Form["text7"].ToString().Trim())) * (float.Parse(Request.Form["text8"].ToString())) * yh;
						dt.Rows[iRow-1]["价税合计"] = jshj;

					}
				}
			}
			// On any failure the inputs are re-rendered by Update and iFlag tells Page_Load not to
			// insert; dtSale keeps the cells written before the failure, and 物料编号 is not written.
			if(bCancelFlag)
			{
				Update();
				iFlag = -1;
				return;
			}
			//保存物料编号
			if(Request.Form["text1"] != null && bCancelFlag == false)
			{
				// The id is written last, only after every check passed, which is why
				// InspectRepeatBomID never matches the row being added.
				dt.Rows[iRow-1]["物料编号"] = strID;
			}
			// Save mode: the row is complete, so it is rebound as it is and no blank row follows;
			// SaveAddRow then inserts this last row. Page_Load removes the same flag again after a
			// successful insert.
			if(ViewState["SaveAddRow"] != null)
			{
				ViewState.Remove("SaveAddRow");
				DataGridPro1.DataSource = dt;
				DataGridPro1.DataBind();
				return;
			}
			// Add mode: an empty DataRow is appended and the table stored back; its DBNull cells
			// render empty until the inputs below replace them.
			DataRow myrow = dt.NewRow();
			dt.Rows.Add(myrow);
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			ViewState.Add("dtSale",dt);
			// iRowCount holds the new count, shown as the 行号 of the blank row.
			ViewState.Add("iRowCount",((DataTable)(dt)).Rows.Count);
			int iRowNum = (int)ViewState["iRowCount"];
			iRow = ((DataTable)(dt)).Rows.Count;

			// Only the new last row gets inputs; the 物料编号 input also gets id="text1", and 税率 and
			// 折扣率 are prefilled from fCess and fAgio, so GetDataByClientID must have set those
			// keys first.
			for(int i = 0; i < DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{

					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  disabled  name=\"text{0}\"  value=\"{1}\">",i.ToString(),iRowNum.ToString());

				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt ; WIDTH: 100%;\"  ondblclick=\"dblclick1()\"  type=\"text\" name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",i.ToString());
				}
		
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick2()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),ViewState["fCess"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  readOnly   name=\"text{0}\" >",i.ToString());

				}

				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),ViewState["fAgio"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" ) 
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
				{
					((TableRow)DataGridPro1.theDataGrid.Items[iRow-1]).Cells[i].Text = string.Format("<INPUT  style=\"BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\">",i.ToString());
				}
			}
		}
		
		/// <summary>
		/// 删除记录项
		/// </summary>
		/// <param name="strBomID"></param>
		/// <returns></returns>
		private int DeleteRecord(string strBomID)
		{
			// Deletes the item with this material id from the selected quote in 销售订单_报价子表, logs
			// it, then removes the first matching row from dtSale. Returns -1 without touching
			// dtSale when no quote is selected or the delete throws, and 0 otherwise, including
			// when no row matched. Page_Load calls it only when dtSale has more than one row and
			// follows it with UpdateQuoteRowID and ShowAll.
			string strTemp = null;
			if(ViewState["strSelectBelow"] == null)
			{
				return -1;
			}
			strTemp = ViewState["strSelectBelow"].ToString();
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = "delete  销售订单_报价子表  where  物料编号=@BomID and  报价单号=@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@BomID",strBomID));
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",strTemp));
			try
			{
				myCommand.ExecuteNonQuery();
				// Logging is inside the try, so a logging failure after a successful DELETE
				// returns -1 and leaves dtSale unchanged.
				DBUtil.WriteLog(Session["uid"].ToString(),
					Request.UserHostAddress,
					285,null,"报价单记录项删除成功！");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);				
				this.sqlConnection1.Close();
				return -1;
			}
			this.sqlConnection1.Close();
			DataTable dt = (DataTable)ViewState["dtSale"];
			int i;
			for(i = 0; i < dt.Rows.Count;i++)
			{
				// The stored id is trimmed before comparison, matching the trimmed cell text that
				// the grid selection recorded.
				if(dt.Rows[i][1].ToString().Trim().CompareTo(strBomID) == 0)
				{
					dt.Rows.RemoveAt(i);
					ViewState.Add("dtSale",dt);
					break;
				}

			}
			return 0;
		}

		/// <summary>
		/// 在删除行项后，重新设置所有报价单行项的行信息
		/// </summary>
		private void UpdateQuoteRowID()
		{
			// Renumbers 行号 from 1 in dtSale order after a delete, one UPDATE per row keyed by
			// material id and quote: with items numbered 1, 2 and 3 and item 2 deleted, the
			// remaining rows become 1 and 2. Returns early when dtSale or the quote number is
			// missing.
			if(ViewState["dtSale"] == null || ViewState["strSelectBelow"] == null)
			{
				return;
			}
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			DataTable dt = (DataTable)ViewState["dtSale"];
			string strOrderID = ViewState["strSelectBelow"].ToString();
			int iRow = 1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			for(int i = 0; i < dt.Rows.Count;i++)
			{
				// The row number is an int formatted into the text; the ids go through parameters.
				myCommand.CommandText = string.Format("update  销售订单_报价子表  set  行号={0}   where  物料编号=@BomID and  报价单号=@QuoteID",iRow);
				// The command is reused for each row, so the previous row's parameters are cleared
				// before the new ones are added.
				myCommand.Parameters.Clear();
				myCommand.Parameters.Add(new SqlParameter("@BomID",dt.Rows[i][1].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@QuoteID",strOrderID));
				try
				{
					myCommand.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					// A failure stops the loop; rows before it keep their new numbers and the rest
					// keep their old ones.
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);			
					this.sqlConnection1.Close();
					return;
				}
				iRow ++;
			}
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// 通过客户编号得到客户折扣率和折扣
		/// </summary>
		/// <param name="strClientID"></param>
		private void GetDataByClientID(string strClientID)
		{
			// Loads the client's 税率 and 折扣率 into ViewState fCess and fAgio as defaults for a new
			// row. A null client id, a missing client row or an empty column leaves the matching
			// key as it was.
			if(strClientID == null)
			{
				return;
			}
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = "select  税率,折扣率  from  基础信息_客户档案  where   客户编号=@ClientID";
			myCommand.Parameters.Add(new SqlParameter("@ClientID",strClientID));
			myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
				if(myReader[0].ToString().Trim() != "")
				{
					// Stored as float so the unboxing casts in Update and AddRow work.
					ViewState.Add("fCess",float.Parse(myReader[0].ToString().Trim()));
				}
				if(myReader[1].ToString().Trim() != "")
				{
					ViewState.Add("fAgio",float.Parse(myReader[1].ToString().Trim()));
				}
			}
			myReader.Close();
			this.sqlConnection1.Close();
		}
		
		/// <summary>
		/// Returns the trimmed 客户编号 of the quote in 销售订单_报价主表, or null when the quote id is null,
		/// no row matches or the column is empty; GetDataByClientID treats null as nothing to load.
		/// </summary>
		private string GetClientIDByQuoteID(string strQuoteID)
		{
			if(strQuoteID == null)
			{
				return null;
			}
			string strClientID = null;
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = "select  客户编号  from   销售订单_报价主表  where  报价单号=@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			myReader = myCommand.ExecuteReader();
			if(myReader.Read() && myReader[0].ToString().Trim() != "")
			{
				strClientID = myReader[0].ToString().Trim();
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return strClientID;
		}

		/// <summary>
		///保存增加的行记录
		/// </summary>
		/// <returns></returns>
		private int SaveAddRow()
		{
			// Inserts the last row of dtSale, the one AddRow just filled, into 销售订单_报价子表 under the
			// quote number strSelectBelow. The column list comes from the DataTable captions and
			// holds only non-empty cells, each bound as @p plus its column index, e.g.
			// "(报价单号,行号,物料编号,单位,折扣率,报价数量,...) values(@QuoteID,@p0,@p1,@p4,@p5,@p6,...)". Returns
			// -1 on missing state or a database error.
			if(ViewState["dtSale"] == null || ViewState["strSelectBelow"] == null)
			{
				return -1;
			}
			DataTable dt = (DataTable)ViewState["dtSale"];
			int iRow = (int)dt.Rows.Count -1;
			string strFiledName = null;
			string strValue = null;
			SqlCommand myCommand = new SqlCommand();
			strFiledName = "报价单号";
			strValue = "@QuoteID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strSelectBelow"].ToString()));
			for(int j = 0; j < ((DataTable)(dt)).Columns.Count;j++)
			{
				// DBNull and empty cells give "" and are left out, so the table's default or NULL
				// applies to those columns.
				if(dt.Rows[iRow][j].ToString() != "")
				{
					string strParam = "@p" + j.ToString();
					if(dt.Columns[j].Caption.ToString() == "物料编号")
					{
						strFiledName += ",物料编号";
						strValue = strValue + "," + strParam;
						myCommand.Parameters.Add(new SqlParameter(strParam,dt.Rows[iRow][j].ToString()));
					}
					else if(dt.Columns[j].Caption.ToString() == "物料名称" || dt.Columns[j].Caption.ToString() == "定价" || dt.Columns[j].Caption.ToString() == "物料规格")
					{
						// 物料名称, 物料规格 and 定价 exist only for display, joined or computed in ShowAll,
						// and have no column in the item table.
						continue;	
					}
					else if(dt.Columns[j].Caption.ToString() == "单位")
					{
						strFiledName += ",单位";
						strValue = strValue + "," + strParam;
						myCommand.Parameters.Add(new SqlParameter(strParam,dt.Rows[iRow][j].ToString()));
					}
					else if(dt.Columns[j].Caption.ToString() == "产品配制")
					{
						strFiledName += ",产品配制";
						strValue = strValue + "," + strParam;
						myCommand.Parameters.Add(new SqlParameter(strParam,dt.Rows[iRow][j].ToString()));
					}
					else if(dt.Columns[j].Caption.ToString() == "税率")
					{
						// 税率 is parsed back so it is sent as a float rather than text.
						float f = float.Parse(dt.Rows[iRow][j].ToString().Trim());
						strFiledName += ",税率";
						strValue = strValue +  "," + strParam;
						myCommand.Parameters.Add(new SqlParameter(strParam,f));
					}
					else
					{
						strFiledName = strFiledName + "," +dt.Columns[j].Caption.ToString();
						strValue = strValue+ "," + strParam;
						// Other columns pass the cell object itself, keeping the type the
						// DataTable column holds.
						myCommand.Parameters.Add(new SqlParameter(strParam,dt.Rows[iRow][j]));
					}
				}
			}
			//执行数据库操作
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = string.Format(" insert into  销售订单_报价子表({0}) values({1})",strFiledName,strValue);
			try
			{
				// No log entry here; AddRowLog writes it after this succeeds.
				myCommand.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				this.sqlConnection1.Close();
				return -1;
			}
			this.sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Finds the 自动编号 of the item just inserted, matched by quote and the last row's material
		/// id, and passes it to DBUtil.WriteLog; if no row is found nothing is logged. It must run
		/// after SaveAddRow and before ShowAll replaces dtSale, because it reads the last row of
		/// the current dtSale.
		/// </summary>
		private void AddRowLog()
		{
			//修改日志中加入新插入项的编辑项号
			if(ViewState["dtSale"] == null || ViewState["strSelectBelow"] == null)
			{
				return;
			}
			DataTable dt = (DataTable)ViewState["dtSale"];
			int iRow = (int)dt.Rows.Count -1;
			SqlDataReader myReader;
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myCommand.CommandText = "select  自动编号  from  销售订单_报价子表   where  报价单号=@QuoteID and 物料编号=@BomID";
			myCommand.Parameters.Add(new SqlParameter("@QuoteID",ViewState["strSelectBelow"].ToString()));
			myCommand.Parameters.Add(new SqlParameter("@BomID",dt.Rows[iRow][1].ToString()));
			myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),
					Request.UserHostAddress,
					285,myReader[0].ToString(),"增加报价记录项成功！");
			}
			myReader.Close();
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// Runs for every row bound by ShowAll, Update or AddRow. For ListItemType.Item rows only
		/// (alternating rows are skipped) it inserts COLOR: blue into each style=" found in cells
		/// 1, 7 and 8 (物料编号, 报价数量, 报价单价); cells 7 and 8 are lowercased first, and text without
		/// style=" is left as it is apart from that lowercasing.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item)
			{
				((TableRow)e.Item).Cells[1].Text = ((TableRow)e.Item).Cells[1].Text.Replace("style=\"", " style=\" COLOR: blue; " );
				((TableRow)e.Item).Cells[7].Text = ((TableRow)e.Item).Cells[7].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; " );
				((TableRow)e.Item).Cells[8].Text = ((TableRow)e.Item).Cells[8].Text.ToLower().Replace("style=\"", " style=\" COLOR: blue; " );
			}
		}
		/// <summary>
		/// Receives the clicked row index from DataGridPro1 and remembers that row's trimmed 物料编号
		/// cell text as ViewState strDataGridSelection, the key EditRow and the delete path
		/// consume.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int index = iMouseClickedRowIndex;	//如果没有选择，则索引号为-1			
			string strBomID = null;
			if(index != -1) 
			{
				strBomID = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Text.ToString().Trim();
				ViewState.Add("strDataGridSelection",strBomID);
				//如果是选择行，则不更新菜单选项，否则则要更新
				Session.Add("strSelectRow","yes");
				// Session strSelectRow is set just before the top frame's form path is passed to
				// JSUtil.SubmitForm, so it is in place for that request.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
			}
		}

	

		/// <summary>
		/// Handles every request. After the login check and handler wiring, the first key found
		/// decides the branch: hiddenTxt (configuration dialog), Session strSelectBelow (load a
		/// quote), AddRowByEdit, DeleteEdit, Event (edit, exit or save), and otherwise the ordinary
		/// postback that re-renders the row being edited or added. Each Session key is removed once
		/// handled so the next request does not repeat it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id the request goes to PleaseLogin.aspx; Session uid is also read by
			// the log calls in SaveEditRow, DeleteRecord and AddRowLog.
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Event handlers are not kept between requests, so ItemDataBound is attached on every
			// load, before any branch below binds the grid.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				// Column widths are reset only on the first request; postbacks keep them.
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 285);
			}
			//双击事件，产品配置报价
			if(Request.Form["hiddenTxt"] != null && (Request.Form["hiddenTxt"].ToString().Trim()) == "true")
			{
				// hiddenTxt is set back to "false" in the browser so the next post does not open
				// the dialog again.
				JSUtil.ExecuteStartup(this,"document.all.hiddenTxt.value=\"false\";");
				if(ViewState["BomID"] != null)
				{
					// Only a material flagged in 物料档案_设计档案 opens the configuration dialog; the
					// call also fills strProduct, which is forwarded in Session when present.
					if(InsProductByBomID(ViewState["BomID"].ToString()) == true)
					{
						if(strProduct != null)
						{
							Session.Add("strProduct",strProduct);
						}
						JSUtil.OpenDialog(this, "chooseitem.aspx", 480,350,"parent.frames[\"frame_below\"].create_below" );
					}
					else
					{
						JSUtil.Alert(this,"您输入的物料不是矩阵的！");
					}
				}
				// Returns before the selection handler is attached and before UpdateByEdit and
				// Update, so this post only opens the dialog.
				return;
			}
			// The selection handler is attached only on requests that get past the dialog branch.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			if(Session["strSelectBelow"] != null)
			{
				// The quote number moves from Session into ViewState so it survives later
				// postbacks of this page; ShowAll then loads its items.
				ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString());
				Session.Remove("strSelectBelow");
				ShowAll();
				return;
			}
			//Toolbar 菜单“添加行”事件
			else if(Session["AddRowByEdit"] != null)
			{
				Session.Remove("AddRowByEdit");
				// ViewState AddRowByEdit keeps add mode on for later posts, which makes the last
				// lines of Page_Load call Update.
				ViewState.Add("AddRowByEdit","yes");
				//添加一行,参照订货合同
				string strClientID = null;
				string strQuoteID = null;
				if(ViewState["strSelectBelow"] != null)
				{
					strQuoteID = ViewState["strSelectBelow"].ToString();
				}
				else
				{
					// No quote is loaded: add mode is flagged but no row is added.
					return;
				}
				strClientID = GetClientIDByQuoteID(strQuoteID);
				// Client defaults for 税率 and 折扣率 must be in ViewState before AddRow renders the
				// new row, which prefills those inputs.
				GetDataByClientID(strClientID);
				AddRow();
				return;
			}
			//Toolbar“删除行”菜单项
			else if(Session["DeleteEdit"] != null)
			{
				Session.Remove("DeleteEdit");
				DataTable dtTemp = (DataTable)ViewState["dtSale"];
				//如果存在两条以上的记录，则允许删除行
				if(((DataTable)(dtTemp)).Rows.Count > 1)
				{
					// Deletion needs more than one item, so a quote never loses its last item, and
					// a row must have been clicked; with no selection nothing happens.
					if(ViewState["strDataGridSelection"] != null)
					{
						//执行删除，如果删除成功，则更新菜单状态和更新选中行的索引号集合
						if(DeleteRecord(ViewState["strDataGridSelection"].ToString()) != -1)
						{

							ViewState.Remove("strDataGridSelection");
							
							// Renumber before reloading: UpdateQuoteRowID walks dtSale, which
							// DeleteRecord has already shortened, and ShowAll then reads the new
							// numbers back.
							UpdateQuoteRowID();
							ShowAll();
							Session.Add("EnableToolbar","yes");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
						}
					}
				}
				else
				{
					// Reached with a single item; the selection is dropped and the top frame's
					// form is still submitted.
					JSUtil.Alert(this,"报价单的报价记录项不允许清空！");
					if(ViewState["strDataGridSelection"] != null)
					{
						ViewState.Remove("strDataGridSelection");
					}
					Session.Add("EnableToolbar","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
				}
				return;
			}
			//Toolbar 菜单 “编辑行”事件
			else if(Session["Event"] != null)
			{
				// Session Event names one toolbar action and is removed at the end of this branch
				// whatever the outcome.
				if(Session["Event"].ToString() == "EditRow")
				{
					EditRow();
				}
				else if(Session["Event"].ToString() == "ShowAllByExit")
				{
					//退出后，确保无任何编辑行的
					ViewState.Remove("iSelection");
					// Clearing iSelection and BomID stops UpdateByEdit from re-rendering the old
					// row on later posts.
					ViewState.Remove("BomID");
					ShowAll();
				}
				//Toolbar 菜单 “添加行”事件中，退出后情况
				else if(Session["Event"].ToString() == "ShowAllByExitAddRow")
				{
					//退出后，确保无任何编辑行的
					ViewState.Remove("AddRowByEdit");
					// Without AddRowByEdit the end of Page_Load no longer calls Update, so the
					// blank row is gone once ShowAll rebinds.
					ShowAll();
				}

				//toolbar菜单“保存”事件，编辑行中
				else if(Session["Event"].ToString() == "strSaveEditRow")
				{
					// On failure SaveEditRow has already alerted, and the edit state is kept so
					// the inputs can be corrected.
					if(SaveEditRow() != -1)
					{
						ShowAll();
						//为了不触发编辑行的事件保存，
						//添加删除这两项，特此注意！
						ViewState.Remove("iSelection");
						// Cleared after ShowAll so later postbacks take the plain path instead of
						// re-rendering the saved row.
						ViewState.Remove("BomID");
						Session.Add("SaveEditRowSuccess","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
					}
				}
				//toolbar菜单“保存”事件，添加行中
				else if(Session["Event"].ToString() == "strSaveAddRow")
				{
					// iFlag is reset, then AddRow in save mode validates and fills the last row;
					// SaveAddRow runs only if AddRow did not cancel, because && stops at the first
					// false test, and only a successful insert is logged and reloaded.
					iFlag = 0;
					ViewState.Add("SaveAddRow","yes");
					AddRow();
					if(iFlag != -1 && SaveAddRow() != -1)
					{
						AddRowLog();
						ShowAll();
						//退出添加行功能
						ViewState.Remove("AddRowByEdit");
						ViewState.Remove("SaveAddRow");
						//通知javascript脚本后退出处理
						Session.Add("SaveAddRowSuccess","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
					}
				}	
				// Removed in every case, so a failed save is not repeated automatically on the
				// next post.
				Session.Remove("Event");
				return;
			}
			else if(Session["fCess"] != null)
			{
				// A rate arriving in Session must be a boxed float for this cast. It becomes
				// fCess, and strChooseCess makes UpdateByEdit or Update show it in place of the
				// posted 税率 once; unlike the branches above, this one falls through to the
				// re-render below.
				float f =(float) Session["fCess"];
				ViewState.Add("fCess",f);
				ViewState.Add("strChooseCess","yes");
				Session.Remove("fCess");
			}
			//提交表单时更新修改后的信息
			UpdateByEdit();
			//如果是添加行操作，则更新后自动添加一空行
			if(ViewState["AddRowByEdit"] != null)
			{
				// Add mode re-renders the new last row after UpdateByEdit, which returns at once
				// unless a stored row is being edited.
				Update();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit because base.OnInit raises Init; attaching
		/// create_below_Init after it would miss the event and leave the grid without columns.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Raises Init, which runs create_below_Init with the handler attached just above.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_below_Init);
		}
		/// <summary>
		/// Builds the grid columns during Init, before view state is loaded, so postbacks find the
		/// same 16 columns. Their order fixes every text{i} name in this class, e.g. 1 is 物料编号, 7
		/// 报价数量 and 8 报价单价, and the offsets i-1 to i-4 all lead back to column 1. DataField equals
		/// the header, so columns bind to dtSale by name whatever its column order.
		/// </summary>
		private void create_below_Init(object sender, System.EventArgs e)
		{
			BoundColumn dataGridColumn;
			string[] strUceShowColumns =new string[] {"行号",	"物料编号",	"物料名称",	"物料规格",	"单位",	"定价",	"折扣率",	"报价数量",	"报价单价",	"报价金额",	"税率",	"产品配制",	"含税单价",	"税额",	"价税合计",	"折扣金额"};       
                                
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Single selection only; EditRow and the delete path act on one remembered id.
			DataGridPro1.bAllowMultiSelection = false;
			for(int i = 0;i <= strUceShowColumns.GetUpperBound(0);i++)
			{
				dataGridColumn = new BoundColumn();             //Create bound column
				dataGridColumn.HeaderText = strUceShowColumns[i];      //Display column names
				dataGridColumn.DataField = strUceShowColumns[i];       //Associated fields
				DataGridPro1.theDataGrid.Columns.Add(dataGridColumn);  
			}
		}

		#endregion
	}
}
