/*
 * Drives the lower frame of a quote screen. It shows the line items of one quote (报价单号) in a
 * DataGridPro grid and lets the user add a new line or edit an existing one, and each save writes
 * to 销售订单_报价子表 and also to 销售订单_报价合并. The grid columns are fixed in rework_below_Init, and each
 * editable cell is rewritten as raw <INPUT name="textN"> markup, where N is the column index, so
 * posted values come back through Request.Form under that index. Page_Load reacts to one-shot
 * Session keys set elsewhere (strSelectBelow, AddRowByEdit, Event, fCess, BomID, strUnit,
 * strProductItem). Working state between postbacks lives in ViewState: the DataTable dtSale, the
 * current BomID, tax rate fCess, discount fAgio, list price strPrice and the edited row index
 * iSelection. Update and UpdateByEdit redraw the row being added or edited and recompute its
 * amounts, AddRow, SaveAddRow and SaveEditRow validate and persist, and every database helper
 * shares sqlConnection1.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// ASP.NET creates a new instance of this page for every request, so fields hold state only
	/// within one request. Anything that must survive a postback is kept in ViewState, and anything
	/// passed in from the other frames or dialogs arrives through Session.
	/// </summary>
	public class rework_below : System.Web.UI.Page
	{
		/// <summary>
		/// Grid control whose inner theDataGrid holds the 16 bound columns added in
		/// rework_below_Init. Its cells are overwritten with input markup after each DataBind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection per page instance, built from the BrametraSqlConnectionString app
		/// setting. Every helper closes and reopens it around its own command and closes it again
		/// at the end. A helper must therefore finish with its reader before the next helper runs
		/// on the same connection.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]) ;

		/// <summary>
		/// AddRow sets this to -1 when a posted field fails validation. The strSaveAddRow branch of
		/// Page_Load resets it to 0 before calling AddRow and skips SaveAddRow when it comes back
		/// as -1.
		/// </summary>
		protected int iFlag = 0 ;
		/// <summary>
		/// Filled by InsProductByBomID, and only when the material's 矩阵父项 flag is true. Page_Load
		/// then passes it to the chooseitem dialog through Session strProduct.
		/// </summary>
		protected string strProduct = null ;
		/// <summary>
		/// SET fragment for 销售订单_报价合并, built by SaveEditRow alongside its own fragment for
		/// 销售订单_报价子表. Its placeholders refer to parameters held in alUniteEdit.
		/// </summary>
		protected string strUniteEdit = null ;
		/// <summary>
		/// Column list for the insert into 销售订单_报价合并. SaveAddRow starts it and GetDataByQuoteID
		/// appends header columns to it before AddUniteItem runs.
		/// </summary>
		protected string strFieldsUnite = null ;
		/// <summary>
		/// Placeholder list that matches strFieldsUnite position by position. The parameter names
		/// point into alValuesUnite.
		/// </summary>
		protected string strValuesUnite = null ;

		private ArrayList alUniteEdit = new ArrayList() ;
		/// <summary>
		/// Parameter list paired with strValuesUnite. SaveAddRow clears it before building, so the
		/// header values added later by GetDataByQuoteID continue the same numbering.
		/// </summary>
		private ArrayList alValuesUnite = new ArrayList() ;

		private string AddSqlParameter( ArrayList alParams , string strPrefix , object oValue )
		{
			string strName = "@" + strPrefix + alParams.Count.ToString() ;
			alParams.Add(new SqlParameter(strName, oValue == null ? (object)DBNull.Value : oValue)) ;
			return strName ;
		}

		/// <summary>
		/// Returns true when the given rate exists as a 税率 in 基础信息_税率编号. The text is parsed to
		/// float first, so callers run InspectData before calling this. The parsed float, not the
		/// raw text, is formatted into the command, so "17" and "17.0" both produce 税率=17.
		/// </summary>
		private bool InspectCess( string strCess )
		{
			bool bFlag = false ;
			float fCess = float.Parse(strCess) ;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			// Closing first puts the shared connection into a known closed state, whatever the
			// previous helper left behind. Close on an already closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			cmd.CommandText = string.Format(@"select   税率编号   from   基础信息_税率编号  where  税率={0}",fCess);
			SqlDataReader sqlReader = cmd.ExecuteReader();
			// Only whether a first row exists matters; the returned 税率编号 itself is never read.
			if(sqlReader.Read())
			{
				bFlag = true ;
			}
			sqlReader.Close();
			sqlConnection1.Close();
			return bFlag ;
		}

		/// <summary>
		/// Returns true when the material number exists in 物料档案_基本档案. Update and AddRow call it
		/// before accepting a typed 物料编号.
		/// </summary>
		private bool InspectBomID( string strBomID )
		{
			bool bFlag = false ;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			cmd.CommandText = @"select  物料编号  from  物料档案_基本档案  where  物料编号=@BomID";
			cmd.Parameters.AddWithValue("@BomID",strBomID);
			SqlDataReader sqlReader = cmd.ExecuteReader();
			if(sqlReader.Read())
			{
				bFlag = true ;
			}
			sqlReader.Close();
			sqlConnection1.Close();
			return bFlag ;
		}

		/// <summary>
		/// strFlag picks the column: "SalePrice" reads 参考售价 and "MinPrice" reads 最低售价, both from
		/// 物料档案_成本档案. Returns the trimmed text of the first row, or null when the material has no
		/// cost record. A NULL column comes back as an empty string, which is why callers test for
		/// both null and "".
		/// </summary>
		private string GetPriceByBomID( string strBomID , string strFlag)
		{
			string strResult = null ;//result
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			if(strFlag == "SalePrice")
			{
				cmd.CommandText = @"select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			else if(strFlag == "MinPrice")
			{
				cmd.CommandText = @"select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			cmd.Parameters.AddWithValue("@BomID",strBomID);
			SqlDataReader sqlReader = cmd.ExecuteReader();
			if(sqlReader.Read())
			{
				strResult = sqlReader[0].ToString().Trim() ;
			}
			sqlReader.Close();
			sqlConnection1.Close();
			return strResult;
		}

		/// <summary>
		/// Accepts only unsigned decimal text: digits with at most one '.', and that '.' may not be
		/// the first or last character. "12.5" passes, while ".5", "5.", "1.2.3", "-3" and "1e3"
		/// fail. An empty string passes because the loop never runs, so callers check for empty
		/// input separately.
		/// </summary>
		private bool InspectData( string strTemp )
		{
			int iTemp = 0 ;
			for(int i=0;i<strTemp.Length;i++)
			{
				// Any non-digit fails at once unless it is a '.' strictly inside the string.
				if((strTemp[i] > '9' || strTemp[i] < '0') )
				{
					if( strTemp[i] != '.' || i == 0 || i == strTemp.Length-1)
					{
						return false ;
					}
				}
				// Dots that got past the position check are counted so that several interior dots
				// can be refused after the scan.
				if(strTemp[i] == '.')
				{
					iTemp++ ;
				}
			}
			// "1.2.3" has two interior dots, so it passes the loop and is refused only here.
			if(iTemp > 1)
			{
				return false ;
			}
			return true ;
		}

		/// <summary>
		/// Reads 矩阵父项 and 产品系列 from 物料档案_设计档案 and returns the 矩阵父项 boolean. The result is false
		/// when there is no row or the flag is NULL, because DBNull prints as "". As a side effect,
		/// the trimmed 产品系列 goes into strProduct only when the result is true; otherwise strProduct
		/// keeps whatever it held.
		/// </summary>
		private bool InsProductByBomID( string strBomID )
		{
			bool bFlag = false ;//result
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = @" select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
			cmd.Parameters.AddWithValue("@BomID",strBomID);
			SqlDataReader sqlReader = cmd.ExecuteReader();
			// The empty-string test skips a NULL flag, because GetBoolean would throw on DBNull.
			if(sqlReader.Read() && sqlReader[0].ToString() != "")
			{
				bFlag = sqlReader.GetBoolean(0) ;
				if(bFlag)
				{
					strProduct = sqlReader[1].ToString().Trim() ;
				}
			}
			sqlReader.Close();
			sqlConnection1.Close();
			return bFlag;
		}

		/// <summary>
		/// General lookup keyed by material number, where strFlag picks the source. BomSpec and
		/// BomName read 物料档案_基本档案, Unit reads 销售单位 from 物料档案_数量档案, and Price and MinPrice read 参考售价
		/// and 最低售价 from 物料档案_成本档案. Returns trimmed text, "" for a NULL column, or null when there
		/// is no row.
		/// </summary>
		private string GetBomNameByBomID( string strBomID , string strFlag)
		{
			string strResult = null ;//result
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open() ;
			if(strFlag == "BomSpec")
			{
				cmd.CommandText = @"select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag == "BomName")
			{
				cmd.CommandText = @"select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag == "Unit")
			{
				cmd.CommandText = @"select  销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
			}	
			else if(strFlag == "Price")
			{
				cmd.CommandText = @"select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			else if(strFlag == "MinPrice")
			{
				cmd.CommandText = @"select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			cmd.Parameters.AddWithValue("@BomID",strBomID);
			SqlDataReader sqlReader = cmd.ExecuteReader();
			if(sqlReader.Read())
			{
				strResult = sqlReader[0].ToString().Trim() ;
			}
			sqlReader.Close();
			sqlConnection1.Close();
			return strResult;
		}

		/// <summary>
		/// Redraws the last row of dtSale, which is the line being added, as HTML inputs. It
		/// refills them from the posted form and from one-shot Session values and recomputes the
		/// derived amounts. Columns are visited in grid order, and that order matters: 物料编号 (1)
		/// sets ViewState BomID, 定价 (5) sets strPrice and 折扣率 (6) may update fAgio before 报价单价 (8)
		/// uses them. Likewise, 报价数量 (7) and 报价单价 (8) set bFlag before the computed columns 9 and
		/// 12 to 15 read it.
		/// </summary>
		protected void Update()
		{
			DataTable dtSale = (DataTable)this.ViewState["dtSale"] ;
			// An empty table has no row to redraw; returning here also keeps iRow from becoming
			// -1.
			if(dtSale.Rows.Count == 0)
			{
				return;
			}
			// Becomes true when the quantity or unit price is rejected. The computed columns then
			// render empty instead of parsing bad input.
			bool bFlag = false ;
			// DataBind rebuilds every cell from dtSale and discards input markup written on
			// earlier requests, so the row is rewritten after it.
			DataGridPro1.DataSource = dtSale ;
			DataGridPro1.DataBind() ;
			// Index of the row being added. With three rows in dtSale, iRow is 2.
			int iRow = dtSale.Rows.Count;
			iRow -- ;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// The row number shown is the row count, so the last of three rows shows 3. The
				// input is disabled, and browsers do not post disabled inputs, so this number is
				// never read back.
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
				{
					int iTemp = dtSale.Rows.Count ;
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  disabled  name=""text{0}"" value=""{1}"" >", i.ToString(),iTemp.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
				{
					// A material number in Session BomID wins over typed text and is copied into
					// ViewState. It is removed from Session at the end of Update, so it acts on
					// only one request.
					if(Session["BomID"] != null)
					{
						this.ViewState.Add("BomID",Session["BomID"].ToString()) ;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" ondblclick=""dblclick()"" " +
							@"    name=""text{0}""  value=""{1}"" >", i.ToString(),Server.HtmlEncode(Session["BomID"].ToString()));
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						// A typed number is checked against 物料档案_基本档案. An unknown number is
						// alerted and the cell cleared, and ViewState BomID keeps its previous
						// value.
						if(!InspectBomID(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" ondblclick=""dblclick()""  " +
								@"  name=""text{0}"" >", i.ToString());
						}
						else
						{
							this.ViewState.Add("BomID",Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()) ;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" ondblclick=""dblclick()""  " +
								@"    name=""text{0}""  value=""{1}"">", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());							
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text"" ondblclick=""dblclick()""  " +
							@"   name=""text{0}"" >", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
				{
					// Index i-1 is the 物料编号 column (1), so the name is looked up from text1 as
					// posted. The offsets i-2, i-3 and i-4 used for 规格, 单位 and 定价 point at the
					// same column. They hold only while the column order from rework_below_Init
					// stays as it is.
					if(Request.Form[string.Format(@"text{0}",i-1)] != null && Request.Form[string.Format(@"text{0}",i-1)].ToString() != "")
					{
						string strBomName = GetBomNameByBomID(Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim(),"BomName") ;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" title=""{2}"">", i.ToString(),strBomName,strBomName);
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  >", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
				{
					if(Request.Form[string.Format(@"text{0}",i-2)] != null && Request.Form[string.Format(@"text{0}",i-2)].ToString() != "")
					{
						string strBomSpec = GetBomNameByBomID(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim(),"BomSpec") ;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" title=""{2}"">", i.ToString(),strBomSpec,strBomSpec);
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  >", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
				{
					// The unit is taken, in order, from Session strUnit (consumed here and cached
					// in ViewState), then from the cached ViewState strUnit, then from the
					// material's 销售单位, which is cached after the first lookup. When text1 was not
					// posted and Session holds nothing, the cell keeps its bound text.
					if(Session["strUnit"] != null)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;  "" type=""text""   ondblclick=""dblclick1()""   name=""text{0}"" value=""{1}"" >", i.ToString(),Session["strUnit"].ToString());

						this.ViewState.Add("strUnit",Session["strUnit"].ToString()) ;//strUnit
						Session.Remove("strUnit");
					}
					else if(Request.Form[string.Format(@"text{0}",i-3)] != null)
					{
						string iTemp = null ;
						if(this.ViewState["strUnit"] == null)
						{
							iTemp = GetBomNameByBomID(Request.Form[string.Format(@"text{0}",i-3)].ToString().Trim(),"Unit");
							this.ViewState.Add("strUnit",iTemp) ;//strUnit
						}
						else
						{
							iTemp = this.ViewState["strUnit"].ToString() ;
						}
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;  "" type=""text""   ondblclick=""dblclick1()""   name=""text{0}"" value=""{1}"" >", i.ToString(),iTemp);
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
				{
					// The list price is rendered disabled and is therefore never posted back.
					// ViewState strPrice carries it to the default computed in the 报价单价 branch
					// instead.
					if(Request.Form[string.Format(@"text{0}",i-4)] != null && Request.Form[string.Format(@"text{0}",i-4)].ToString() != "")
					{
						string iTemp = GetBomNameByBomID(Request.Form[string.Format(@"text{0}",i-4)].ToString().Trim(),"Price") ;
						this.ViewState.Add("strPrice",iTemp) ;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;  "" type=""text""  disabled   name=""text{0}"" value=""{1}"" >", i.ToString(),iTemp);
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt  ; WIDTH:100%;  "" type=""text""  disabled   name=""text{0}""  >", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的报价数量有误！");
							bFlag = true ;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"">", i.ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"" value=""{1}"">", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"">", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					// When a material is known and the price box is empty, the default is list
					// price times discount percent: strPrice "100" with fAgio 90 gives 100 * 0.9 =
					// 90. A typed price must pass InspectData and must not fall below 最低售价.
					if(this.ViewState["BomID"] != null && this.ViewState["strPrice"] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() == "")
					{
						// fAgio is unboxed as float, so the key must hold a float.
						// GetDataByClientID, EditRow and the 折扣率 branches all store float.Parse
						// results there.
						float fPrice = float.Parse(this.ViewState["strPrice"].ToString()) * ((float)this.ViewState["fAgio"]/100F);
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onblur=""Blur()""    name=""text{0}"" value=""{1}"">", i.ToString(),fPrice.ToString());
					}
					else if(this.ViewState["BomID"] != null && Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的报价单价有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
							bFlag = true ;
						}
						else
						{
							// Appending "" turns a null result (no cost row) into "", so a missing
							// minimum and a NULL minimum both count as 0.
							string strMinPrice = GetBomNameByBomID(this.ViewState["BomID"].ToString(),"MinPrice") + "";
							float fMinPrice = strMinPrice == "" ? 0F : float.Parse(strMinPrice);

							// For example, a posted 80 against a minimum of 85 is refused and the
							// cell is cleared; 85 itself is accepted.
							if(float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()) < fMinPrice)
							{
								JSUtil.Alert(this,"此物料的报价单价不允许小于其最低售价！");
								DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
									string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
								bFlag = true ;
							}
							else
							{
								DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
									string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}""  value=""{1}"">", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							}
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// strChooseCess, set in Page_Load when a rate arrives through Session fCess,
					// means the posted text is stale. The cell then shows the chosen ViewState
					// fCess and the flag is cleared. A typed rate that is not numeric or not
					// listed in 基础信息_税率编号 is quietly replaced by the current fCess, while a valid
					// one becomes the new fCess.
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(this.ViewState["strChooseCess"] != null)
						{
							this.ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
						}
						else if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());							
						}
						else if(!InspectCess(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							// Stored after rendering, so 含税单价, 税额 and 价税合计 (12 to 14), later in
							// this same pass, already use the new rate.
							float fCess  = float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
							this.ViewState.Add("fCess",fCess) ;
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick2()""   name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					// The configuration text comes once from Session strProductItem, which is
					// removed here. After that it round-trips through the readonly input. It is
					// HtmlEncoded because it is written into a value attribute.
					if(Session["strProductItem"] != null)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""   readOnly   ondblclick=""dblclick3()""  name=""text{0}""  value=""{1}"" >", i.ToString(),Server.HtmlEncode(Session["strProductItem"].ToString().Trim()));
					
						Session.Remove("strProductItem") ;
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly  ondblclick=""dblclick3()""   name=""text{0}""  value=""{1}"" >", i.ToString(),Server.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly  ondblclick=""dblclick3()""   name=""text{0}""  >", i.ToString());
					}
				}	
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					// An invalid discount reverts to ViewState fAgio and leaves it unchanged, and
					// an empty box also shows the current fAgio. A valid discount replaces fAgio,
					// and because this column (6) is handled before 报价单价 (8), the default price on
					// the same request uses the new figure.
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的折扣率有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fAgio"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							this.ViewState.Add("fAgio",float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fAgio"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")	
				{
					// Indexes i-2 and i-1 are 报价数量 (7) and 报价单价 (8). The amount is quantity times
					// unit price, for example 10 * 90 = 900. If either input was rejected earlier
					// in this pass, bFlag leaves the cell empty.
					if(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim() != "" && Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}						
						else
						{
							float fAmount = float.Parse(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim()) ;
							float fUnitCost = float.Parse(Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim()) ;
							float fTemp = fAmount * fUnitCost;
						
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());	
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
				{
					// text8 and text7 are the fixed input names of 报价单价 and 报价数量, given by the
					// column order. Tax is quantity * price * rate / 100, so 10 * 90 * 17 / 100 =
					// 153.
					if(Request.Form["text8"].ToString() != "" && Request["text7"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());	
						}
						else
						{
							float fQuoteCount = float.Parse(Request.Form["text8"].ToString()) ;
							float iQuotePrice = float.Parse(Request.Form["text7"].ToString()) ;
							float fCess = float.Parse(this.ViewState["fCess"].ToString())/100F ;
							float iTemp = fQuoteCount * iQuotePrice * fCess;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}""  value=""{1}"">",i.ToString(),iTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
				{
					// The tax-inclusive unit price is price * (1 + rate / 100), so a price of 90
					// at rate 17 gives 90 * 1.17 = 105.3.
					if(Request.Form["text8"] != null && Request["text8"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fCess = 1F + (float)this.ViewState["fCess"]/100F;
							float fTemp = float.Parse(Request.Form["text8"].ToString().Trim()) * fCess ;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
				{
					// The discount amount uses the list price, not the typed price: quantity *
					// 参考售价 * (100 - fAgio) / 100. For example, 10 units at a list price of 100
					// with fAgio 90 give 10 * 100 * 0.10 = 100. Without a known material the cell
					// stays empty.
					if(Request["text7"] != null && Request["text7"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else if(this.ViewState["BomID"] != null)
						{
							float fAgio = (100F - float.Parse(this.ViewState["fAgio"].ToString()))/100F ;
							float fPrice = float.Parse(GetBomNameByBomID(this.ViewState["BomID"].ToString(),"Price"));
							float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * fPrice * fAgio ;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()"" name=""text{0}""  >",i.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()"" name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					// The total including tax is quantity * price * (1 + rate / 100), so 10 * 90 *
					// 1.17 = 1053.
					if(Request.Form["text7"].ToString() != "" && Request["text8"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fCess = 1F + (float)this.ViewState["fCess"]/100F;
							float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * float.Parse(Request.Form["text8"].ToString()) * fCess;
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
			}

			// Dropping Session BomID after the pass makes a picked material a one-shot input; from
			// here on ViewState BomID holds it.
			if(Session["BomID"] != null)
			{
				Session.Remove("BomID") ;
			}
		}

		/// <summary>
		/// Counterpart of Update for an existing line in edit mode. It rewrites only the editable
		/// and computed cells of row iSelection, set by EditRow, from the posted form and
		/// recomputes the amounts with the same formulas. The material, name, spec, unit and list
		/// price cells are left as they are. Without iSelection in ViewState no row is being
		/// edited, and the method returns at once.
		/// </summary>
		protected void UpdateByEdit()
		{
			if(this.ViewState["iSelection"] == null)
			{
				return ;
			}
			int iSelection = (int)this.ViewState["iSelection"] ;
			bool bFlag = false ;
			// The same column-order rules as in Update apply: 折扣率 (6) and 税率 (10) may update fAgio
			// and fCess, and quantity (7) and price (8) may set bFlag, before the computed columns
			// read them.
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的报价数量有误！");
							bFlag = true ;
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"">", i.ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"" value=""{1}"">", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}"">", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					// With an empty price box the default is list price * fAgio / 100. It is
					// accepted only if no minimum exists or the default is at least 最低售价. For
					// example, strPrice 100 with fAgio 80 gives 80, which is refused when the
					// minimum is 85. Unlike Update, the minimum is checked here for the default as
					// well.
					if(this.ViewState["strPrice"] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() == "")
					{
						float fPrice = float.Parse(this.ViewState["strPrice"].ToString()) * ((float)this.ViewState["fAgio"]/100F);
						if((GetPriceByBomID(this.ViewState["BomID"].ToString(),"MinPrice")+"") == "" || fPrice >= float.Parse(GetPriceByBomID(this.ViewState["BomID"].ToString(),"MinPrice")))
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onblur=""Blur()""    name=""text{0}"" value=""{1}"">", i.ToString(),fPrice.ToString());
						}
						else
						{
							JSUtil.Alert(this,"此物料的报价单价不允许小于其最低售价！");
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
						}
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的报价单价有误！");
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
							bFlag = true ;
						}
						else
						{
							// A typed price gets the same treatment as in Update: it must be
							// numeric, and a missing or NULL minimum counts as 0.
							string strMinPrice = GetBomNameByBomID(this.ViewState["BomID"].ToString(),"MinPrice") + "";
							float fMinPrice = strMinPrice == "" ? 0F : float.Parse(strMinPrice);

							if(float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()) < fMinPrice)
							{
								JSUtil.Alert(this,"此物料的报价单价不允许小于其最低售价！");
								DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
									string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
								bFlag = true ;
							}
							else
							{
								DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
									string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}""  value=""{1}"">", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							}
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""    name=""text{0}"">", i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// The rate rules match those in Update: a rate chosen through Session wins
					// once, an invalid or unlisted rate falls back to the current fCess, and a
					// valid one replaces it.
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(this.ViewState["strChooseCess"] != null)
						{
							this.ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
						}
						else if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());							
						}
						else if(!InspectCess(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""     ondblclick=""dblclick2()""     name=""text{0}"" value=""{1}"" >", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							float fCess  = float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
							this.ViewState.Add("fCess",fCess) ;
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick2()""   name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fCess"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					if(Session["strProductItem"] != null)
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""   readOnly   ondblclick=""dblclick3()""  name=""text{0}""  value=""{1}"" >", i.ToString(),Server.HtmlEncode(Session["strProductItem"].ToString().Trim()));
					
						Session.Remove("strProductItem") ;
					}
					else if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly  ondblclick=""dblclick3()""   name=""text{0}""  value=""{1}"" >", i.ToString(),Server.HtmlEncode(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;"" type=""text""  readOnly  ondblclick=""dblclick3()""   name=""text{0}""  >", i.ToString());
					}
				}				
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					// A valid discount is stored as a float in fAgio. Because 折扣率 is column 6, the
					// 报价单价 default at column 8 on the same request already uses it.
					if(Request.Form[string.Format(@"text{0}",i.ToString())] != null && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的折扣率有误！");
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fAgio"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
							this.ViewState.Add("fAgio",float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()"" name=""text{0}"" value=""{1}"" >", i.ToString(),this.ViewState["fAgio"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					// Unlike Update, this branch null-checks both posted inputs before trimming
					// them; the amount is still quantity times unit price.
					if(Request.Form[string.Format(@"text{0}",i-2)] != null && Request.Form[string.Format(@"text{0}",i-1)] != null &&
						Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim() != "" && Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim() != "" )
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fAmount = float.Parse(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim()) ;
							float fUnitCost = float.Parse(Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim()) ;
							float fTemp = fAmount * fUnitCost;
						
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());	
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
				{
					if(Request.Form["text8"] != null && Request.Form["text7"] != null && Request.Form["text8"].ToString() != "" && Request["text7"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());	
						}
						else
						{
							float fQuoteCount = float.Parse(Request.Form["text8"].ToString()) ;
							float iQuotePrice = float.Parse(Request.Form["text7"].ToString()) ;
							float fCess = float.Parse(this.ViewState["fCess"].ToString())/100F ;
							float iTemp = fQuoteCount * iQuotePrice * fCess;
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}""  value=""{1}"">",i.ToString(),iTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
				{
					if(Request.Form["text8"] != null && Request["text8"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fCess = 1F + float.Parse(this.ViewState["fCess"].ToString())/100F ;
							float fTemp = float.Parse(Request.Form["text8"].ToString().Trim())  * fCess;
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
				{
					// The discount amount uses the same formula as in Update. GetPriceByBomID with
					// "SalePrice" reads the same 参考售价 column as the "Price" lookup used there.
					if(Request.Form["text7"] != null && Request["text7"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fAgio = (100F - float.Parse(this.ViewState["fAgio"].ToString()))/100F ;
							float fPrice = float.Parse(GetPriceByBomID(this.ViewState["BomID"].ToString(),"SalePrice"));
							float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * fPrice * fAgio ;
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()"" name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					if(Request.Form["text8"] != null && Request.Form["text7"] != null && Request.Form["text7"].ToString() != "" && Request["text8"].ToString() != "")
					{
						if(bFlag)
						{
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
						}
						else
						{
							float fCess = 1F + float.Parse(this.ViewState["fCess"].ToString())/100F ;
							float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * float.Parse(Request.Form["text8"].ToString()) * fCess;
							DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
								string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"" value=""{1}"" >",i.ToString(),fTemp.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}""  >",i.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any row of dtSale holds the given material number in column 1
		/// (物料编号); the stored value is trimmed before the comparison. AddRow uses this to refuse a
		/// material that is already on the quote.
		/// </summary>
		private bool InspectRepeatBomID( string strBomID )
		{
			DataTable dtSale = (DataTable)this.ViewState["dtSale"] ;
			for(int i=0;i<dtSale.Rows.Count;i++)
			{
				if(strBomID.CompareTo(dtSale.Rows[i][1].ToString().Trim()) == 0)
				{
					return true ;
				}
			}
			return false ;
		}

		/// <summary>
		/// Registers an onload script that focuses the element with id text1, which is the new
		/// row's material input. The key includes the current time because RegisterStartupScript
		/// ignores a second script registered under an existing key.
		/// </summary>
		private void GetFocus()
		{
			string strScript = null;
			strScript = "<script language=javascript for='window' event='onload'>";
			strScript += "document.all.text1.focus();";
			strScript += "</script>";
			this.RegisterStartupScript("firstfocus1"+System.DateTime.Now.ToString(),strScript);
		}

		/// <summary>
		/// Switches the clicked line into edit mode. It takes the material number that
		/// DataGridPro1_OnSelectionChanged stored, records it as BomID, finds its row in dtSale by
		/// column 1 and saves that index as iSelection for UpdateByEdit and SaveEditRow. It then
		/// reads the row's displayed 定价, 税率 and 折扣率 into strPrice, fCess and fAgio. Finally it
		/// replaces the editable and computed cells with inputs prefilled with their displayed
		/// text.
		/// </summary>
		private void EditRow()
		{
			string strTemp = null ;
			int iSelection = -1 ;
			if(this.ViewState["strDataGridSelection"] == null)
			{
				return ;
			}
			strTemp = this.ViewState["strDataGridSelection"].ToString() ;
			this.ViewState.Add("BomID",this.ViewState["strDataGridSelection"].ToString()) ;
			// The selection is consumed once; without it, a later call returns at the top.
			this.ViewState.Remove("strDataGridSelection") ;			
			DataTable dtSale1 = (DataTable)this.ViewState["dtSale"] ;
			for(int i=0;i<dtSale1.Rows.Count;i++)
			{
				if(dtSale1.Rows[i][1].ToString().CompareTo(strTemp) == 0)
				{
					iSelection = i ;
					this.ViewState.Add("iSelection",iSelection) ;
					break ;
				}
			}
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
				{
					// The list price is only recorded, not turned into an input, so it stays as
					// display text.
					this.ViewState.Add("strPrice",DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.Trim().ToString()) ;
				}
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  name=""text{0}""  onblur=""Blur()"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  name=""text{0}""  value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
				{
					// The number is read before the cell is overwritten with input markup, because
					// float.Parse would then see HTML instead of digits. The 折扣率 branch follows
					// the same order.
					this.ViewState.Add("fCess",float.Parse(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.Trim().ToString())) ;
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  ondblclick=""dblclick2()""  name=""text{0}"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());				
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  readOnly    ondblclick=""dblclick3()""   name=""text{0}""   value=""{1}"" >", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());				
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
				{
					this.ViewState.Add("fAgio",float.Parse(DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.Trim().ToString())) ;
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""  name=""text{0}"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style=""  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%;  "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt; WIDTH: 100%;  "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%;  "" type=""text""  onmousedown=""Blur()""  name=""text{0}""  value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
				{
					DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text = 
						string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt; WIDTH: 100%;  "" type=""text""  onmousedown=""Blur()""  name=""text{0}"" value=""{1}"">", i.ToString(),DataGridPro1.theDataGrid.Items[iSelection].Cells[i].Text.ToString());
				}
			}
		}

		/// <summary>
		/// Applies the SET fragment built by SaveEditRow to the 销售订单_报价合并 row with the same
		/// material and quote number. The placeholders are bound from alUniteEdit, so the fragment
		/// must come from the same SaveEditRow run. Errors are alerted and absorbed here, so the
		/// caller carries on either way.
		/// </summary>
		private void UniteQuoteByEdit( string strFields , string strBomID , string strQuoteID )
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = 			
				string.Format(@"update  销售订单_报价合并  set{0}   where   物料编号=@BomID and  报价单号=@QuoteID",strFields);
			foreach(SqlParameter sqlParam in alUniteEdit)
			{
				cmd.Parameters.Add(sqlParam);
			}
			cmd.Parameters.AddWithValue("@BomID",strBomID);
			cmd.Parameters.AddWithValue("@QuoteID",strQuoteID);
			try
			{
				cmd.ExecuteNonQuery() ;
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Validates the posted edit row, updates it in 销售订单_报价子表, then mirrors quantity, price and
		/// configuration into 销售订单_报价合并. Returns -1 after alerting on any validation or database
		/// failure, and 0 otherwise, including when no column produced an assignment. It needs
		/// fCess, fAgio and BomID in ViewState, which EditRow and GetDataByClientID provide.
		/// </summary>
		private int  SaveEditRow()
		{
			if(this.ViewState["fCess"] == null || this.ViewState["fAgio"] == null || this.ViewState["BomID"] == null)
			{
				return -1;
			}

			string strTemp = null;
			ArrayList alParams = new ArrayList();
			// Clearing restarts the @u names at @u0 so they match the merge fragment built below.
			alUniteEdit.Clear();
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// Columns are read by index from the posted textN fields. Every fragment except
				// 折扣率 begins with a comma, and 折扣率 is column 6, ahead of all the others. So with a
				// discount posted, strTemp reads " 折扣率= @p0, 报价数量= @p1, ..." and follows "set"
				// directly.
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
				{
					if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()))
					{
						JSUtil.Alert(this,"您输入的报价数量有误！");
						return -1;
					}
					strTemp = strTemp + ", 报价数量= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					// Assigned rather than appended: 报价数量 is the first column feeding the merge
					// fragment, so it starts strUniteEdit as " 数量= @u0", and 单价 and 产品配制 follow
					// with leading commas.
					strUniteEdit = " 数量= " + AddSqlParameter(alUniteEdit,"u",Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) ;
				}
				else
				{
					// This branch is reached for 报价数量 only when its box was empty, which is
					// refused outright.
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
					{
						JSUtil.Alert(this,"报价数量不允许为空！");
						return -1;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 报价单价= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
						strUniteEdit = strUniteEdit + ", 单价= " + AddSqlParameter(alUniteEdit,"u",Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 税额= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + " 折扣率= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
					{
						// A rate must be present, numeric and listed in 基础信息_税率编号. Each failure
						// alerts and aborts before anything is written.
						if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim() == "")
						{
							JSUtil.Alert(this,"税率不允许为空！");
							return -1;
						}
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							return -1;
						}
					
						if(!InspectCess(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							return -1;
						}
						strTemp = strTemp + ", 税率= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 产品配制= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());
						strUniteEdit = strUniteEdit + ", 产品配制= " + AddSqlParameter(alUniteEdit,"u",Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim());						
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 报价金额 = " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 含税单价= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 价税合计= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						strTemp = strTemp + ", 折扣金额= " + AddSqlParameter(alParams,"p",Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) ;
					}
				}
			}

			// strTemp stays null only when no column produced an assignment, and then nothing is
			// written.
			if(strTemp != null)
			{
				SqlCommand cmd = new SqlCommand();
				cmd.Connection = sqlConnection1 ;
				sqlConnection1.Close();
				sqlConnection1.Open();
				cmd.CommandText = 			
					string.Format(@" update  销售订单_报价子表  set{0}  where  物料编号=@BomID and 报价单号=@QuoteID",strTemp);
				foreach(SqlParameter sqlParam in alParams)
				{
					cmd.Parameters.Add(sqlParam);
				}
				cmd.Parameters.AddWithValue("@BomID",this.ViewState["BomID"].ToString());
				// The quote number comes from ViewState strSelectBelow, which Page_Load stored
				// when the quote was loaded.
				cmd.Parameters.AddWithValue("@QuoteID",this.ViewState["strSelectBelow"].ToString());
				try
				{
					cmd.ExecuteNonQuery() ;
					// The log entry with code 285 and the merge-table update run only after the
					// main update succeeds. An exception from the main update skips both and
					// returns -1.
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,null,"修改报价记录项成功！") ;
					UniteQuoteByEdit(strUniteEdit,this.ViewState["BomID"].ToString(),this.ViewState["strSelectBelow"].ToString());
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
					sqlConnection1.Close();
					return -1;
				}
				sqlConnection1.Close();
			}
			return 0 ;
		}

		/// <summary>
		/// Works on the last row of dtSale. When text1 was posted, it validates the posted inputs
		/// and copies them, plus looked-up and computed values, into that row; any failure alerts,
		/// redraws through Update and sets iFlag to -1. Otherwise, if SaveAddRow is flagged, it
		/// only rebinds so SaveAddRow can read the filled row. If not, it appends a fresh blank row
		/// and renders empty inputs into it, with the current fCess and fAgio prefilled.
		/// </summary>
		private void AddRow()
		{
			// A pending grid selection is dropped so an add does not later switch into edit mode.
			if(this.ViewState["strDataGridSelection"] != null)
			{
				this.ViewState.Remove("strDataGridSelection");
			}
			string strBomID = null ;
			bool bFind = false ;
			DataTable dtSale = (DataTable)this.ViewState["dtSale"] ;
			// The row being filled is iRow - 1, so with two rows it is index 1.
			int iRow = dtSale.Rows.Count;
			if(Request.Form["text1"] != null)
			{
				for(int i = 0 ; i < DataGridPro1.theDataGrid.Columns.Count ; i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{
						// Row number equals row count, so the last of three rows gets 3.
						dtSale.Rows[iRow -1]["行号"] = iRow;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
					{
						if(Request.Form[string.Format(@"text{0}",i.ToString())] == null || Request.Form[string.Format(@"text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"物料编号不允许为空！");
							bFind = true ;
							break;
						}
						if(!InspectBomID(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							bFind = true ;
							break ;
						}
						// With a single row there is no earlier line to clash with.
						if(iRow != 1)
						{
							if(InspectRepeatBomID(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的物料编号重复！");
								bFind = true ;
								break;
							}
						}
						// Kept until the loop ends and written to the row only if every check
						// passed.
						strBomID = Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
					{
						// The lookup key is the value in the row's column i-1, which is index 1,
						// the 物料编号 column of dtSale.
						dtSale.Rows[iRow -1]["物料名称"] = GetBomNameByBomID(dtSale.Rows[iRow -1][i-1].ToString(),"BomName");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
					{
						dtSale.Rows[iRow -1]["物料规格"] = GetBomNameByBomID(dtSale.Rows[iRow -1][i-2].ToString(),"BomSpec");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
					{
						if(this.ViewState["strUnit"] != null)
						{
							dtSale.Rows[iRow -1]["单位"] = this.ViewState["strUnit"].ToString();
						}
						else
						{
							dtSale.Rows[iRow -1]["单位"] = GetBomNameByBomID(dtSale.Rows[iRow -1][i-3].ToString(),"Unit");
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
					{
						// Uses ViewState BomID, set by Update when the material was entered,
						// rather than the posted text1.
						dtSale.Rows[iRow -1]["定价"] = GetBomNameByBomID(this.ViewState["BomID"].ToString(),"Price");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
					{
						if(Request.Form[string.Format(@"text{0}",i.ToString())] == null || Request.Form[string.Format(@"text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"报价数量不允许为空！");
							bFind = true ;
							break ;
						}
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的"+dtSale.Columns[i].Caption.ToString() +"有误！");
							bFind = true ;
							break ;
						}
						dtSale.Rows[iRow -1]["报价数量"] = Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
					{
						if(Request.Form[string.Format(@"text{0}",i.ToString())] == null || Request.Form[string.Format(@"text{0}",i.ToString())].ToString() == "")
						{
							JSUtil.Alert(this,"报价单价不能为空！");
							bFind = true ;
							break ;
						}
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的"+dtSale.Columns[i].Caption.ToString() +"有误！");
							bFind = true ;
							break ;
						}
						// The minimum is enforced only when 最低售价 is non-empty. For example, a
						// posted 80 against a minimum of 85 is refused.
						if((GetBomNameByBomID(this.ViewState["BomID"].ToString(),"MinPrice")+"")!="" && float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) < float.Parse(GetBomNameByBomID(this.ViewState["BomID"].ToString(),"MinPrice")) )
						{
							JSUtil.Alert(this,"报价单价不能小于最低售价！");
							bFind = true ;
							break ;
						}
						dtSale.Rows[iRow -1]["报价单价"] = Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
					{
						// Columns 7 and 8 were already validated earlier in this loop, and any
						// failure there breaks out before column 9 is reached, so both parse here.
						float fAmount = float.Parse(Request.Form[string.Format(@"text{0}",i-2)].ToString().Trim()) ;
						float fUnitCost = float.Parse(Request.Form[string.Format(@"text{0}",i-1)].ToString().Trim()) ;
						dtSale.Rows[iRow-1]["报价金额"] = fAmount * fUnitCost;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim() == "")
						{
							JSUtil.Alert(this,"税率不允许为空！");
							bFind = true ;
							break ;
						}
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bFind = true ;
							break ;
						}
						if(!InspectCess(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bFind = true ;
							break ;
						}
						float fCess = float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()) ;
						dtSale.Rows[iRow-1]["税率"] = fCess;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制"  && Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim() != "")
					{
						// The configuration is kept only for materials whose 矩阵父项 flag is set. The
						// call also refreshes strProduct.
						if(InsProductByBomID(Request.Form["text1"].ToString().Trim()))
						{
							dtSale.Rows[iRow - 1]["产品配制"] = Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率" && Request.Form[string.Format(@"text{0}",i.ToString())].ToString() != "")
					{
						if(!InspectData(Request.Form[string.Format(@"text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的折扣率有误！");
							bFind = true ;
							break ;
						}
						dtSale.Rows[iRow-1]["折扣率"] = float.Parse(Request.Form[string.Format(@"text{0}",i.ToString())].ToString()) ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
					{
						// Reached when the discount box was empty, so the row takes the current
						// ViewState fAgio instead.
						dtSale.Rows[iRow-1]["折扣率"] = (float)this.ViewState["fAgio"] ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
					{
						// These are the same formulas as in Update, stored as floats in the row:
						// quantity from text7, price from text8, rate from fCess. For 10 * 90 at
						// 17, the tax is 153.
						float fQuoteCount = float.Parse(Request.Form["text8"].ToString()) ;
						float iQuotePrice = float.Parse(Request.Form["text7"].ToString()) ;
						float fCess = float.Parse(this.ViewState["fCess"].ToString())/100F ;
						float iTemp = fQuoteCount * iQuotePrice * fCess;
						dtSale.Rows[iRow-1]["税额"] = iTemp ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
					{
						float fCess = 1F + (float)this.ViewState["fCess"]/100F ;
						float fTemp = float.Parse(Request.Form["text8"].ToString().Trim()) * fCess;
						dtSale.Rows[iRow-1]["含税单价"] =  fTemp ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
					{
						// For quantity 10, list price 100 and fAgio 90, the discount amount is 10
						// * 100 * 0.10 = 100.
						float fAgio = (100F - float.Parse(this.ViewState["fAgio"].ToString()))/100F ;
						float fPrice = float.Parse(GetBomNameByBomID(this.ViewState["BomID"].ToString(),"Price"));
						float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * fPrice * fAgio ;
						dtSale.Rows[iRow-1]["折扣金额"] = fTemp ;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
					{
						float fCess = 1F + (float)this.ViewState["fCess"]/100F ;
						float fTemp = float.Parse(Request.Form["text7"].ToString().Trim()) * float.Parse(Request.Form["text8"].ToString()) * fCess;
						dtSale.Rows[iRow-1]["价税合计"] = fTemp ;
					}
				}
			}
			
			// Update redraws the row with the rejected input, and iFlag tells Page_Load not to
			// save.
			if(bFind)
			{
				Update();
				iFlag = -1 ;
				return ;
			}
			if(Request.Form["text1"] != null && !bFind)
			{
				dtSale.Rows[iRow - 1]["物料编号"] = strBomID ;
			}
						
			// During a save the blank row must not be appended, because SaveAddRow reads the last
			// row and would find it empty.
			if(this.ViewState["SaveAddRow"] != null)
			{
				this.ViewState.Remove("SaveAddRow") ;

				DataGridPro1.DataSource = dtSale ;
				DataGridPro1.DataBind() ;
			}
			else
			{
				// Appending the blank row and rebinding gives the grid a new last item to turn
				// into inputs.
				DataRow dr = dtSale.NewRow();
				dtSale.Rows.Add(dr);

				DataGridPro1.DataSource = dtSale ;
				DataGridPro1.DataBind() ;

				// The grown table is stored back so that later postbacks see the new row.
				this.ViewState.Add("dtSale",dtSale) ;
				this.ViewState.Add("iRowCount",dtSale.Rows.Count) ;

				int iRowCount = (int)this.ViewState["iRowCount"];
				iRow = dtSale.Rows.Count;
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "行号")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;  "" type=""text""  disabled  name=""text{0}""  value=""{1}"">", i.ToString(),iRowCount.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料编号")
					{
						// The id text1 lets GetFocus find this input. Its name is also text1,
						// since 物料编号 is column 1.
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""   ondblclick=""dblclick()""  id=""text1""   name=""text{0}"">", i.ToString());
						GetFocus();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料名称")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "物料规格")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()""  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "单位")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" ondblclick=""dblclick1()"" name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "定价")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""   disabled  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价数量")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价单价")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税率")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" ondblclick=""dblclick2()""   name=""text{0}"" value=""{1}"">", i.ToString(),this.ViewState["fCess"].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "产品配制")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;"" type=""text""  readOnly   name=""text{0}"" >", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "税额")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text"" onmousedown=""Blur()""  name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣率")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onblur=""Blur()""   name=""text{0}""  value=""{1}"">",i.ToString(),this.ViewState["fAgio"].ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "报价金额")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}"">", i.ToString());	
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "价税合计")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}"">", i.ToString());	
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "含税单价")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style="" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}"">", i.ToString());
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString() == "折扣金额")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[i].Text = 
							string.Format(@"<INPUT  style=""BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "" type=""text""  onmousedown=""Blur()"" name=""text{0}"">", i.ToString());	
					}
				}
			}
		}

		/// <summary>
		/// Reloads all lines of the quote in ViewState strSelectBelow, rebinds the grid and stores
		/// the table as dtSale, discarding any unsaved row. The select list is joined from the
		/// array, and the material number is qualified because both joined tables have a 物料编号
		/// column. The query does not return 定价, so a Single column is added and filled per row
		/// from 参考售价, or DBNull when there is none.
		/// </summary>
		private void ShowAll()
		{
			if(this.ViewState["strSelectBelow"] == null)
			{
				return;
			}

			DataSet dsSale = new DataSet();
			string[] strFields;
			SqlDataAdapter sqlAdapter = new SqlDataAdapter();
			SqlCommand cmd = new SqlCommand();
			sqlAdapter.SelectCommand = cmd ;
			cmd.Connection = sqlConnection1 ;
			// Opened without a prior Close, unlike the other helpers, so the connection must
			// already be closed at this point.
			sqlConnection1.Open();
			strFields = new string[15] {"行号","销售订单_报价子表.物料编号  as  物料编号","物料名称","物料规格","单位","折扣率","报价数量","报价单价","报价金额","税率", "产品配制" , "含税单价" ,"税额" ,"价税合计"  ,"折扣金额"};				
			cmd.CommandText = "select " + strFields[0] ;
			for(int i = 1 ; i <= strFields.GetUpperBound(0) ; i++)
			{
				cmd.CommandText += "," + strFields[i] ;
			}
			cmd.CommandText = cmd.CommandText + 
				@" FROM  销售订单_报价子表 INNER JOIN  物料档案_基本档案 ON 销售订单_报价子表.物料编号 = 物料档案_基本档案.物料编号  where  报价单号=@QuoteID";
			cmd.Parameters.AddWithValue("@QuoteID",this.ViewState["strSelectBelow"].ToString());

			sqlAdapter.Fill(dsSale) ;
			DataTable dtSale = dsSale.Tables[0] ;
			sqlConnection1.Close();

			DataColumn dc = new DataColumn("定价",typeof(System.Single));//录入"定价"此列:物料现售价
			dtSale.Columns.Add(dc);
			for(int i=0;i<dtSale.Rows.Count;i++)
			{
				string strSalePrice = GetPriceByBomID(dtSale.Rows[i][1].ToString().Trim(),"SalePrice");
				dtSale.Rows[i]["定价"] = (strSalePrice == null || strSalePrice == "") ? (object)DBNull.Value : strSalePrice;
			}
			
			DataGridPro1.DataSource = dtSale ;
			DataGridPro1.DataBind() ;

			// ViewState keeps the table for later postbacks; Update, AddRow, EditRow,
			// InspectRepeatBomID and SaveAddRow all read it from here.
			this.ViewState.Add("dtSale",dtSale) ;
		}

		/// <summary>
		/// Loads the client's default 税率 and 折扣率 into ViewState fCess and fAgio as floats. An empty
		/// or NULL value leaves the existing key as it was, and a null client ID does nothing.
		/// </summary>
		private void GetDataByClientID( string strClientID )
		{
			if(strClientID == null)
			{
				return;
			}
			SqlDataReader dataReader;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = @"select  税率,折扣率  from  基础信息_客户档案  where   客户编号=@ClientID";
			cmd.Parameters.AddWithValue("@ClientID",strClientID);
			dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
			{
				if(dataReader[0].ToString().Trim() != "")
				{
					this.ViewState.Add("fCess",float.Parse(dataReader[0].ToString().Trim()));
				}
				if(dataReader[1].ToString().Trim() != "")
				{
					this.ViewState.Add("fAgio",float.Parse(dataReader[1].ToString().Trim()));
				}
			}
			dataReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns the client number on the quote header, or null when there is no header or the
		/// value is empty.
		/// </summary>
		private string GetClientIDByQuoteID( string strQuoteID )
		{
			if(strQuoteID == null)
			{
				return null;
			}
			string strResult = null ;
			SqlDataReader dataReader;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = @"select  客户编号  from   销售订单_报价主表  where  报价单号=@QuoteID";
			cmd.Parameters.AddWithValue("@QuoteID",strQuoteID);
			dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
			{
				if(dataReader[0].ToString().Trim() != "")
				{
					strResult = dataReader[0].ToString().Trim();
				}
			}
			dataReader.Close();
			sqlConnection1.Close();

			return strResult;
		}

		/// <summary>
		/// Appends the quote header's non-empty client, date, currency, exchange rate and expiry
		/// fields to the shared merge-insert lists. It relies on SaveAddRow having started
		/// strFieldsUnite, strValuesUnite and alValuesUnite, and it must run before AddUniteItem.
		/// </summary>
		private void GetDataByQuoteID( string strQuoteID )
		{
			if(strQuoteID == null)
			{
				return;
			}
			SqlDataReader dataReader;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = @"select  客户编号,报价日期, 货币名称,汇率,有效日期 from   销售订单_报价主表  where  报价单号=@QuoteID";
			cmd.Parameters.AddWithValue("@QuoteID",strQuoteID);
			dataReader = cmd.ExecuteReader();
			if(dataReader.Read())
			{
				if(dataReader[0].ToString().Trim() != "")
				{
					strFieldsUnite += ",客户编号" ;
					strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dataReader[0].ToString().Trim()) ;
				}
				if(dataReader[1].ToString().Trim() != "")
				{
					strFieldsUnite += ", 报价日期 " ;
					strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dataReader[1].ToString().Trim()) ;
				}
				if(dataReader[2].ToString().Trim() != "")
				{
					strFieldsUnite += ", 货币名称 " ;
					strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dataReader[2].ToString().Trim()) ;
				}
				if(dataReader[3].ToString().Trim() != "")
				{
					strFieldsUnite += ", 汇率 " ;
					strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dataReader[3].ToString().Trim()) ;
				}
				if(dataReader[4].ToString().Trim() != "")
				{
					strFieldsUnite += ", 有效日期 " ;
					strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dataReader[4].ToString().Trim()) ;
				}
			}
			dataReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Inserts one 销售订单_报价合并 row from the given lists, binding the parameters collected in
		/// alValuesUnite. The lists and the parameter list must come from the same SaveAddRow run.
		/// Failures are alerted and not reported back to the caller.
		/// </summary>
		private void AddUniteItem( string strFields , string strValues)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = string.Format(@" insert into  销售订单_报价合并 ({0}) values({1})",strFields,strValues);
			foreach(SqlParameter sqlParam in alValuesUnite)
			{
				cmd.Parameters.Add(sqlParam);
			}
			try
			{
				cmd.ExecuteNonQuery() ;
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				sqlConnection1.Close();
				return;
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Inserts the last row of dtSale into 销售订单_报价子表 and a matching row into 销售订单_报价合并. Empty
		/// cells are skipped, since DBNull prints as "", and name, spec and list price are never
		/// written. Known columns get special handling, and any other column is written under its
		/// own caption, so those captions must match the target column names. Returns 0, or -1 when
		/// state is missing or the main insert throws.
		/// </summary>
		private int  SaveAddRow()
		{
			if(this.ViewState["dtSale"] == null || this.ViewState["strSelectBelow"] == null)
			{
				return -1 ;
			}
			DataTable dtSale = (DataTable)this.ViewState["dtSale"];
			// The row to insert is the last one, which AddRow filled on this same request.
			int iRow = dtSale.Rows.Count-1;

			ArrayList alParams = new ArrayList();
			string strFields = null;
			string strValues = null;
			strFields = "报价单号";
			strValues = AddSqlParameter(alParams,"p",this.ViewState["strSelectBelow"].ToString());

			// Both statements start with 报价单号 as their first column, so the placeholders begin at
			// @p0 and @u0.
			alValuesUnite.Clear();
			strFieldsUnite = " 报价单号 " ;
			strValuesUnite = AddSqlParameter(alValuesUnite,"u",this.ViewState["strSelectBelow"].ToString());

			for(int i = 0 ; i < dtSale.Columns.Count ; i++)
			{
				if(dtSale.Rows[iRow][i].ToString() != "")
				{
					if (dtSale.Columns[i].Caption.ToString() == "物料编号")
					{
						strFields += ",物料编号";
						strValues += "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i].ToString());
						strFieldsUnite += ", 物料编号 " ;
						strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dtSale.Rows[iRow][i].ToString());
					}
					else if(dtSale.Columns[i].Caption.ToString() == "物料名称" || dtSale.Columns[i].Caption.ToString() == "定价" || dtSale.Columns[i].Caption.ToString() == "物料规格")
					{}
					else if(dtSale.Columns[i].Caption.ToString() == "单位")
					{
						strFields += ",单位";
						strValues += "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i].ToString());
						strFieldsUnite += ",单位" ;
						strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dtSale.Rows[iRow][i].ToString());
					}
					else if(dtSale.Columns[i].Caption.ToString() == "报价数量")
					{
						strFields += ",报价数量";
						// The stored object is passed rather than its string form; the merge table
						// names the same value 数量, and 报价单价 is likewise written there as 单价.
						strValues += "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i]);
						strFieldsUnite += ",数量" ;
						strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dtSale.Rows[iRow][i]);
					}
					else if(dtSale.Columns[i].Caption.ToString() == "产品配制")
					{
						strFields += ",产品配制";
						strValues += "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i].ToString());
						strFieldsUnite += ",产品配制" ;
						strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dtSale.Rows[iRow][i].ToString());
					}
					else if(dtSale.Columns[i].Caption.ToString() == "报价单价")
					{
						strFields += ",报价单价";
						strValues += "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i]);
						strFieldsUnite += ",单价" ;
						strValuesUnite = strValuesUnite + "," + AddSqlParameter(alValuesUnite,"u",dtSale.Rows[iRow][i]);
					}
					else if(dtSale.Columns[i].Caption.ToString() == "税率")
					{
						// Parsed to float so the rate is bound as a number, for example "17"
						// becomes 17.
						float fCess = float.Parse(dtSale.Rows[iRow][i].ToString().Trim()) ;
						strFields += ",税率";
						strValues += "," + AddSqlParameter(alParams,"p",fCess);
					}
					else
					{
						// Fallback for columns such as 行号, 折扣率, 报价金额, 含税单价, 税额, 价税合计 and 折扣金额,
						// each written under its caption.
						strFields = strFields + "," + dtSale.Columns[i].Caption.ToString() ;
						strValues = strValues + "," + AddSqlParameter(alParams,"p",dtSale.Rows[iRow][i]);
					}
				}
			}
			
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = 
				string.Format(@" insert into  销售订单_报价子表({0}) values({1})",strFields,strValues);
			foreach(SqlParameter sqlParam in alParams)
			{
				cmd.Parameters.Add(sqlParam);
			}
			try
			{
				cmd.ExecuteNonQuery() ;
				// The header fields are added only after the line insert succeeds. AddUniteItem
				// handles its own failures, so they do not change the 0 returned here.
				GetDataByQuoteID(this.ViewState["strSelectBelow"].ToString());
				AddUniteItem(strFieldsUnite,strValuesUnite) ;
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				sqlConnection1.Close();
				return -1 ;
			}
			sqlConnection1.Close();
			return 0 ;
		}

		/// <summary>
		/// Looks up the 自动编号 of the line just inserted, by quote number and the last row's material
		/// number, and writes a log entry with code 285 that names it. It must run after SaveAddRow
		/// and before ShowAll replaces dtSale.
		/// </summary>
		private void AddRowLog()
		{
			if(this.ViewState["dtSale"] == null || this.ViewState["strSelectBelow"] == null)
			{
				return ;
			}
			
			DataTable dtSale = (DataTable)this.ViewState["dtSale"];
			int iRow = dtSale.Rows.Count-1;

			SqlDataReader sqlReader;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1 ;
			sqlConnection1.Close();
			sqlConnection1.Open();
			cmd.CommandText = 
				@"select  自动编号  from  销售订单_报价子表   where  报价单号=@QuoteID and 物料编号=@BomID";
			cmd.Parameters.AddWithValue("@QuoteID",this.ViewState["strSelectBelow"].ToString());
			cmd.Parameters.AddWithValue("@BomID",dtSale.Rows[iRow][1].ToString());
			sqlReader = cmd.ExecuteReader();
			if (sqlReader.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,sqlReader[0].ToString(),"增加报价记录项成功！") ;
			}
			sqlReader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Runs for each grid item during DataBind, and only for plain Item rows, so alternating
		/// rows are not touched. It inserts a blue colour rule at the start of any style attribute
		/// in cells 1, 7 and 8, which are material number, quantity and unit price. Cell 1 is
		/// matched case-insensitively, while cells 7 and 8 are lower-cased first so that the plain
		/// Replace finds the attribute.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item)
			{
				e.Item.Cells[1].Text =System.Text.RegularExpressions.Regex.Replace(e.Item.Cells[1].Text, "style=\"", " style=\" COLOR: blue; ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				e.Item.Cells[7].Text =e.Item.Cells[7].Text.ToLower(). Replace("style=\"", " style=\" COLOR: blue; ");
				e.Item.Cells[8].Text =e.Item.Cells[8].Text.ToLower(). Replace("style=\"", " style=\" COLOR: blue; ");
			}
			
		}
		
		/// <summary>
		/// Fires when a row is clicked, and -1 means no row. It stores the clicked row's material
		/// number (cell 1) as strDataGridSelection for EditRow, raises Session strSelectRow and
		/// passes the top frame's rework_top form to JSUtil.SubmitForm.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int i=iMouseClickedRowIndex;
			string message = null;
			if (i!=-1)
			{
				message=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim() ;
				this.ViewState.Add("strDataGridSelection",message);
				Session.Add("strSelectRow","yes");
				JSUtil.SubmitForm(this,@"parent.frames[""frame_top""].rework_top");
			}
		}

		/// <summary>
		/// Dispatches each request by checking, in order: the hiddenTxt postback, Session
		/// strSelectBelow, Session AddRowByEdit, Session Event, and otherwise a plain refresh of
		/// the row being added or edited. Session keys are removed once handled, so each signal
		/// acts on only one request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Without a logged-in uid the request is sent to the login page, and Response.End
				// stops the rest of the handler.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Event subscriptions do not survive between requests, so the handler is attached on
			// every load, before any DataBind below.
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);

			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,480);
			}
			// hiddenTxt "true" asks for the configuration dialog. The flag is reset on the client,
			// and only a material whose 矩阵父项 is set gets the chooseitem.aspx dialog, with its 产品系列
			// passed in Session strProduct. The early return skips the dispatch below, including
			// attaching the selection handler.
			if(Request.Form["hiddenTxt"] != null && Request.Form["hiddenTxt"].ToString().Trim() == "true")
			{
				JSUtil.ExecuteStartup(this,@"document.all.hiddenTxt.value=""false"";");
				if(this.ViewState["BomID"] != null)
				{
					if(InsProductByBomID(this.ViewState["BomID"].ToString()))
					{
						if(strProduct != null)
						{
							Session.Add("strProduct",strProduct) ;
						}
						JSUtil.OpenDialog(this,"chooseitem.aspx",480,350,@"parent.frames[""frame_below""].rework_below");
					}
					else
					{
						JSUtil.Alert(this,"您输入的物料不是矩阵的！");
					}
				}
				return ;
			}
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged) ;

			// A newly selected quote number arrives in Session, moves into ViewState and triggers
			// a full reload.
			if(Session["strSelectBelow"] != null)
			{
				this.ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString()) ;
				Session.Remove("strSelectBelow") ;
				ShowAll() ;
			}
			else if(Session["AddRowByEdit"] != null)
			{
				// Starts an add. The ViewState flag makes later plain postbacks call Update, and
				// the client's default rate and discount are loaded before AddRow renders the
				// blank row with them. Without a loaded quote there is nothing to add to, so the
				// handler returns.
				Session.Remove("AddRowByEdit");
				this.ViewState.Add("AddRowByEdit","yes");

				string strClientID = null;
				string strTemp = null;
				if(this.ViewState["strSelectBelow"] != null)
				{
					strTemp = this.ViewState["strSelectBelow"].ToString();
				}
				else
				{
					return;
				}
				strClientID = GetClientIDByQuoteID(strTemp);
				GetDataByClientID(strClientID);
				AddRow();
			}
			else if(Session["Event"] != null)
			{
				if(Session["Event"].ToString() == "EditRow")
				{
					EditRow();
				}
				else if(Session["Event"].ToString() == "ShowAllByExit")
				{
					// Leaves edit mode: dropping iSelection stops UpdateByEdit, and ShowAll
					// redraws from the database.
					this.ViewState.Remove("iSelection");
					
					ShowAll();
				}
				else if(Session["Event"].ToString() == "ShowAllByExitAddRow")
				{
					// Leaves add mode: dropping AddRowByEdit stops the refresh path from calling
					// Update.
					this.ViewState.Remove("AddRowByEdit");

					ShowAll();
				}
				else if(Session["Event"].ToString() == "strSaveEditRow")
				{
					// On success the fresh data is shown, edit mode ends and Session
					// SaveEditRowSuccess is raised before the top frame's form is submitted. On
					// failure the posted values stay on screen for correction.
					if(SaveEditRow() != -1)
					{
						ShowAll();
						
						this.ViewState.Remove("iSelection");

						Session.Add("SaveEditRowSuccess","yes");
						JSUtil.SubmitForm(this,@"parent.frames[""frame_top""].rework_top");

					}
				}
				else if(Session["Event"].ToString() == "strSaveAddRow")
				{
					// iFlag is reset before AddRow, so a -1 can only come from this call, and the
					// SaveAddRow flag keeps AddRow from appending a blank row. After a successful
					// insert the line is logged, the table reloaded and the add-mode flags
					// cleared.
					iFlag = 0 ;
					this.ViewState.Add("SaveAddRow","yes");
					AddRow();

					if(iFlag != -1)
					{
						if(SaveAddRow()!= -1)
						{
							AddRowLog();
							ShowAll();

							this.ViewState.Remove("AddRowByEdit");
							this.ViewState.Remove("SaveAddRow");

							Session.Add("SaveAddRowSuccess","yes");
							JSUtil.SubmitForm(this,@"parent.frames[""frame_top""].rework_top");
						}
					}
				}

				// Removed whatever the outcome, so a failed save is not retried automatically on
				// the next postback.
				Session.Remove("Event");
			}
			else
			{
				// A rate in Session fCess, stored as a boxed float, becomes the current rate.
				// strChooseCess tells the 税率 branches to show it instead of the posted text.
				if(Session["fCess"] != null)
				{
					float fTemp = (float)Session["fCess"] ;
					this.ViewState.Add("fCess",fTemp);
					this.ViewState.Add("strChooseCess","yes");
					Session.Remove("fCess");
				}
				// Refresh path: the edited row is redrawn when iSelection exists, and the new row
				// when add mode is on.
				UpdateByEdit();
				if(this.ViewState["AddRowByEdit"] != null)
				{
					Update();
				}
			}
		}

		/// <summary>
		/// InitializeComponent subscribes Page_Load and rework_below_Init before base.OnInit raises
		/// Init. This way the grid columns are created on every request, ahead of view state
		/// loading and Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.rework_below_Init);

		}

		/// <summary>
		/// Builds the grid's 16 bound columns in a fixed order, each bound by name to the
		/// same-named DataTable column. The order defines the posted input names: column i renders
		/// as textI, so text1 is 物料编号, text7 is 报价数量 and text8 is 报价单价. Update, UpdateByEdit and
		/// AddRow hard-code these names, along with the i-1 to i-4 offsets back to the material
		/// column and cell indexes 1, 7 and 8, so changing the order breaks those reads.
		/// </summary>
		private void rework_below_Init(object sender, System.EventArgs e)
		{

			string[] strFields  = new string[16] {"行号","物料编号","物料名称","物料规格","单位","定价","折扣率","报价数量","报价单价","报价金额","税率", "产品配制" , "含税单价" ,"税额" ,"价税合计"  ,"折扣金额"};		
			DataGridPro1.Align  = CustomControl.DataGridPro.GridAlign.Full; 
			DataGridPro1.bAllowMultiSelection = false;
			for (int i = 0; i <= strFields.GetUpperBound(0); i++)
			{
				BoundColumn boundColumn; 
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = strFields[i]; 
				boundColumn.DataField = strFields[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn); 
			} 
		}
	}
}
