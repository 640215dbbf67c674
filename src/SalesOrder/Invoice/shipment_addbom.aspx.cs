/*
 * Edits the line items of a shipment in a grid where only the last row is editable. Each postback
 * reads that row's HTML inputs, named text0 to text23 after their column index, from Request.Form.
 * The item table lives in ViewState under "dtInvoice". AddRow checks the editing row against the
 * database, writes it into the table and appends a fresh blank row. Update redraws the editing row
 * with the typed values, looked-up names and prices, and computed totals. DeleteRow drops the
 * selected row. Commands and chosen values arrive through Session keys, which Page_Load and Update
 * read once and then remove.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	///		Summary description for shipment_addbom.
	/// </summary>
	public class shipment_addbom : System.Web.UI.Page
	{
		/// <summary>
		/// Grid with 24 bound columns, added in shipment_addbom_Init on every request. After each
		/// DataBind the code overwrites the cells of the last row with raw HTML input markup. Those
		/// inputs are what the browser posts back as text{column index}.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection shared by every lookup helper. Each helper closes it, opens it, runs one
		/// reader and closes it again, so no helper leaves it open for the next one.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Only supplies the column schema on the first request, where it is built and stored in
		/// ViewState. Every later request reads the ViewState copy instead of this field.
		/// </summary>
		protected System.Data.DataTable dtInvoice=new DataTable();
        /// <summary>
        /// Starts at 0 on each request because the page object is new each time. AddRow sets it to
        /// -1 when validation fails, and the SaveAdd branch of Page_Load then skips handing the
        /// table to the main frame.
        /// </summary>
        protected int iFlag=0;
        protected string strProduct=null;

		/// <summary>
		/// Returns true only when the reason code table has a row with exactly this code. A null
		/// code is sent as an empty string, not as a database null.
		/// </summary>
		private bool InspectReasonCode(string strReasonCode)
		{
			bool bValidOrNot=false;
			
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			// Close comes first because SqlConnection.Open throws on a connection that is already
			// open, while Close on a closed connection does nothing. Every helper below repeats
			// this pair for the same reason.
			sqlConnection1.Close();
			sqlConnection1.Open();

			sqlCommand1.CommandText="select    原因码   from   基础信息_原因码表   where  原因码=@ReasonCode";
			sqlCommand1.Parameters.Add(new SqlParameter("@ReasonCode",strReasonCode??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();

			if(sqlDataReader1.Read())
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;	
		}
		private bool InsProductByBomID(string strBomID)
		{
			if(strBomID==null)
			{
				return false;
			}
			bool bValidOrNot=false;

			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			sqlCommand1.CommandText=" select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID));
		
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();

			if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString()!="")
			{
				bValidOrNot=sqlDataReader1.GetBoolean(0);

				if(bValidOrNot)
				{
					strProduct=sqlDataReader1[1].ToString().Trim();
				}
			}

			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;	
		}
		/// <summary>
		/// Finds the material number stored on one sales-order line and returns it trimmed. It
		/// returns null when no line matches. Update uses it to fill the material column,
		/// read-only, once a valid order row is known.
		/// </summary>
		private string GetBomIDByOrder(string strSaleOrderID,string strSaleOrderRowID)
		{
			string strBomID=null;
			SqlDataReader sqlDataReader1;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select   物料编号   from   销售订单_订单子表   where  销售订单号=@SaleOrderID and  行号=@RowID";
			sqlCommand1.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@RowID",strSaleOrderRowID??""));

			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				strBomID=sqlDataReader1[0].ToString().Trim();			
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return strBomID;
		}
		/// <summary>
		/// Returns true if any posted input text0 to text{n-1} has non-blank content. Only the
		/// editing row is drawn as named inputs, so this tests whether the user typed anything into
		/// that row. Page_Load uses it to decide whether the row still has to be validated before
		/// saving.
		/// </summary>
		private bool HasData()
		{
			bool bHasData=false;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				if(Request.Form[string.Format("text{0}",i.ToString())]!=null&&Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					bHasData=true;
				}
			}
			return bHasData;
		}
		/// <summary>
		/// Parses the rate to a float and looks for a tax-rate record with that exact rate. The
		/// number is formatted back into the query text, so "17.0" and "17" both look for 17.
		/// float.Parse throws on text that is not a number, which is why callers run InspectData
		/// first.
		/// </summary>
		private bool InspectCess(string strCess)
		{
			bool bValidOrNot=false;
			float iCess=float.Parse(strCess);
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText=string.Format("select    税率编号   from   基础信息_税率编号   where   税率={0}",iCess);
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();

			if(sqlDataReader1.Read())
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;	
		}
		/// <summary>
		/// Accepts only digits with at most one '.', and the dot may not be the first or last
		/// character. For example, "12.5" passes, while ".5", "5.", "1.2.3" and "-3" fail. An empty
		/// string passes because the loop never runs, so callers check for empty input themselves.
		/// </summary>
		private bool InspectData(string strTemp)
		{
			int iNumber=0;
			for(int i=0;i<strTemp.Length;i++)
			{
				if(strTemp[i]<'0'||strTemp[i]>'9')
				{
					// A non-digit is allowed only if it is a dot with at least one character on
					// each side. Anything else, such as a sign, a space or a comma, rejects the
					// whole string at once.
					if(strTemp[i]!='.'||i==0||i>=strTemp.Length-1)
					{	return false;}
				}
				if(strTemp[i]=='.')
				{
					iNumber++;
				}
			}
			// The per-character test cannot see a second dot, so the count is checked here. In
			// "1.2.3" each dot is in an allowed spot, but the count reaches 2.
			if(iNumber>1)
			{return false;}
			return true;

		}
		/// <summary>
		/// Expects a bare depot code. Callers that take the code from the depot column split off
		/// anything after the first '.' first. A record whose code is blank does not count as
		/// found.
		/// </summary>
		private bool InspectDepot(string strDepotID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			
			sqlCommand1.CommandText="select  仓库编号  from  仓储库存_仓库编号  where  仓库编号=@DepotID";
			sqlCommand1.Parameters.Add(new SqlParameter("@DepotID",strDepotID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString().Trim()!="")
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();

			return bValidOrNot;
			
		}
		/// <summary>
		/// The flag picks which single column to read for the material: "BomSpec", "BomName",
		/// "Unit", "Price" or "MinPrice". Callers must pass one of these five. The first match is
		/// returned trimmed, or null if the material has no row. Price values come back as text and
		/// are float.Parse'd by the callers.
		/// </summary>
		private string GetBomNameByBomID(string strBomID,string strFlag)
		{
			string strTemp=null;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			if(strFlag=="BomSpec")
			{
				sqlCommand1.CommandText="select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag=="BomName")
			{
				sqlCommand1.CommandText="select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag=="Unit")
			{
				sqlCommand1.CommandText="select   销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
			}
			else if (strFlag=="Price")
			{
				sqlCommand1.CommandText="select   参考售价   from  物料档案_成本档案  where  物料编号=@BomID";
			}
			else if(strFlag=="MinPrice")
			{
				sqlCommand1.CommandText="select   最低售价   from  物料档案_成本档案  where  物料编号=@BomID";
			}
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID??""));

			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				strTemp=sqlDataReader1[0].ToString().Trim();
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();

			return strTemp;

		}
		/// <summary>
		/// True only when one customer-material record matches all three values together: the
		/// customer's own code, this material and this customer. A correct customer code that
		/// belongs to a different material or customer fails.
		/// </summary>
		private bool InspectClientBomID(string strClientBomID,string strBomID,string strClientID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select   客户物料编号   from   基础信息_客户物料   where  客户物料编号 =@ClientBomID and  物料编号=@BomID  and  客户编号=@ClientID";
			sqlCommand1.Parameters.Add(new SqlParameter("@ClientBomID",strClientBomID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@ClientID",strClientID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;

		}
		/// <summary>
		/// True when a stock-quantity record exists for this exact material, depot and batch
		/// combination with a non-blank batch. AddRow calls it with the material from text4 and the
		/// depot text from text8.
		/// </summary>
		private bool InspectBatchID(string strBomID,string strStockID,string strBatchID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select   批次编号   from   仓储库存_物料数量   where   物料编号=@BomID and  仓库编号=@StockID and  批次编号=@BatchID";
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@StockID",strStockID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@BatchID",strBatchID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString().Trim()!="")
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;
		}
		/// <summary>
		/// The flag must be "S" or "N". The lookup succeeds only if the material's stock attribute
		/// equals that letter, so a stock item fails when the row claims non-stock, and the other
		/// way round.
		/// </summary>
		private bool InsStockByBomID(string strBomID,string strFlag)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();

			if(strFlag=="S")
			{
				sqlCommand1.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='S'";
			}
			else if(strFlag=="N")
			{
				sqlCommand1.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID  and  库存='N'";
			}
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;
		}
		/// <summary>
		/// Scans every row of the ViewState table for an equal material number. Rows whose material
		/// is still unset read as empty and never match a non-empty number.
		/// </summary>
		private bool InspectRepeatBomID(string strBomID)
		{
			DataTable dtTemp=(DataTable)ViewState["dtInvoice"];
			for(int i=0;i<dtTemp.Rows.Count;i++)
			{
				// CompareTo is a culture-sensitive comparison, so equality follows the current
				// culture's rules, not a byte-for-byte match.
				if(strBomID.CompareTo(dtTemp.Rows[i][4].ToString().Trim())==0)      //物料编号在第4个字段位置
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Only checks that the material number exists in the basic material records. Stock type
		/// and duplicates are checked separately by the callers.
		/// </summary>
		private bool InspectBomID(string strBomID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select   物料编号   from   物料档案_基本档案   where   物料编号=@BomID";
			sqlCommand1.Parameters.Add(new SqlParameter("@BomID",strBomID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;

		}
		/// <summary>
		/// True when the sales-order header exists with a non-blank number. It does not look at the
		/// order's lines.
		/// </summary>
		private bool InspectSaleOrder(string strSaleOrderID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select  销售订单号  from   销售订单_订单主表  where  销售订单号=@SaleOrderID";
			sqlCommand1.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString().Trim()!="")
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;
		}
		/// <summary>
		/// Checks that the row number exists on that specific order, so a valid row number fails
		/// when it is paired with the wrong order.
		/// </summary>
		private bool InspectSaleOrderRowID(string strSaleOrderID,string strSaleOrderRowID)
		{
			bool bValidOrNot=false;
			SqlCommand sqlCommand1=new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlCommand1.CommandText="select  行号   from   销售订单_订单子表    where   销售订单号=@SaleOrderID   and   行号=@RowID";
			sqlCommand1.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID??""));
			sqlCommand1.Parameters.Add(new SqlParameter("@RowID",strSaleOrderRowID??""));
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read()&&sqlDataReader1[0].ToString().Trim()!="")
			{
				bValidOrNot=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return bValidOrNot;
		}
		/// <summary>
		/// Removes the grid row whose index DataGridPro1_OnSelectionChanged saved, numbers the
		/// remaining rows again and stores the table back. It does nothing when no row is selected.
		/// </summary>
		private void DeleteRow()
		{
			if(ViewState["strDataGridSelection"]==null)
			{return;}
			DataTable dtTemp=(DataTable)ViewState["dtInvoice"];

			int iTemp=(int)ViewState["strDataGridSelection"];//获得鼠标点击的行号
			// RemoveAt takes the zero-based position inside the table. This matches the grid item
			// index because the grid is always bound straight to this table.
			dtTemp.Rows.RemoveAt(iTemp);//指定的行序号

			int iNumber=0; //计数器
			if(dtTemp.Rows.Count!=0)
			{
				// Renumbers the 行号 column as 1..n in table order. For example, with rows 1, 2, 3,
				// deleting the middle one leaves rows showing 1 and 2.
				for(int i=0;i<dtTemp.Rows.Count;i++)
				{
					iNumber++;
					dtTemp.Rows[i][0]=iNumber;
				}
			}
			DataGridPro1.DataSource=dtTemp;
			DataGridPro1.DataBind();

			// StateBag.Add replaces any existing value under the same key, so this acts as a set.
			// The whole page uses ViewState.Add this way.
			ViewState.Add("dtInvoice",dtTemp);
			ViewState.Remove("strDataGridSelection");

			// The removed index equals the new row count only when the deleted row was the last
			// one, the editing row. For example, with 3 rows, deleting index 1 leaves 2 rows and
			// Update redraws the editing row. Deleting index 2 leaves 2 rows, so Update is skipped
			// because the posted inputs belonged to the row just removed.
			if(dtTemp.Rows.Count!=0&&iTemp!=dtTemp.Rows.Count)
			{
				Update();
			}
		}
		/// <summary>
		/// Redraws only the last grid row. For each column it keeps what the user posted, takes a
		/// value a chooser left in Session, or fills in a looked-up or computed value. It raises
		/// alerts for bad entries but never writes to the table. Columns are visited left to right,
		/// and later columns depend on state set by earlier ones in the same pass.
		/// </summary>
		private void Update()
		{
			// text2 is the sales-order input of the editing row. When it is missing, no editing
			// row was posted, so there is nothing to redraw.
			if(Request.Form["text2"]==null)
			{return;}
			DataTable dtTemp=(DataTable)ViewState["dtInvoice"];
			
			if(dtTemp.Rows.Count==0)
			{return;}
			bool bMark=false;
			string strBomID=null;
			bool bMark2=false;
			// Rebinding replaces every cell's text with plain bound data, so each column of the
			// last row must be written again below. That is why every header has its own branch,
			// including the empty-value cases.
			DataGridPro1.DataSource=dtTemp;
			DataGridPro1.DataBind();
			
			// Zero-based index of the last grid item, which is the editing row.
			int iRow=dtTemp.Rows.Count;
			iRow--;
			for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
			{
				// The editing row shows the current row count, which is its 1-based position.
				if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
				{
					int iTemp=dtTemp.Rows.Count;
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly  name=\"text{0}\" value=\"{1}\" >",i.ToString(),iTemp.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
				{
					// The choice is redrawn with the posted option listed first, so the browser
					// keeps showing the user's selection after the postback.
					string strTemp=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					if(strTemp=="S--库存")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",i.ToString());
					}
					else if(strTemp=="N--非库存")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION  Select>N--非库存</OPTION> <OPTION>S--库存</OPTION> </Select>",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售订单号码" )
				{
					// A sales order picked in the chooser takes precedence over anything typed. It
					// is removed from Session after one use, so the next postback falls back to
					// the posted text.
					if(Session["strSaleOrderID"]!=null)
					{
						
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Session["strSaleOrderID"].ToString().Trim()));
						Session.Remove("strSaleOrderID");
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						// A typed order number that does not exist triggers an alert and is
						// cleared from the redrawn input.
						if(!InspectSaleOrder(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的销售订单号码有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\" >",i.ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\" >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售订单行号" )
				{
					// strBomID holds the sales-order row number here, not a material. Setting
					// bMark2 tells the material column, drawn later in this same pass, to fetch
					// the material from that order line.
					if(Session["strSaleRowID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Session["strSaleRowID"].ToString().Trim()));
						strBomID=Session["strSaleRowID"].ToString();
						Session.Remove("strSaleRowID");
						bMark2=true;
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						// A typed row number is only checked when the order-number input at column
						// i-1 is non-blank. Without an order number the row number is dropped from
						// the redrawn input.
						if(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim()=="")
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
						}
						else if(InspectSaleOrderRowID(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim(),Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							bMark2=true;
							strBomID=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"    onblur=\"Blur()\"  ondblclick=\"dblSaleOrderRowID()\"   name=\"text{0}\" >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号" )                   //如果该列为物料编号的话
				{
					// With a known order line, the material comes from that line and is drawn
					// read-only. If GetBomIDByOrder returns null, the cell keeps its plain bound
					// text.
					if(bMark2)
					{
						// Column i-2 from the material column is the sales-order number input.
						// With the column order built in shipment_addbom_Init, that is text2.
						string strT=Request.Form[string.Format("text{0}",(i-2).ToString())].ToString().Trim();
						string strT1=strBomID;
						string strT2=GetBomIDByOrder(strT,strT1);
                        if (strT2 != null)
						{
							// Remembered so later requests can look up the reference price and
							// minimum price of this material even when the input is not re-read.
							ViewState.Add("BomID",strT2);
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; \"  type=\"text\"   readOnly   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(strT2));
						}

					}
					else if(Session["BomID"]!=null)
					{
						// A material chosen in the dialog takes effect here. Session["BomID"] is
						// only cleared at the end of Update, so every column drawn after this one
						// in the pass can still use it.
						ViewState.Add("BomID",Session["BomID"].ToString());
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["BomID"].ToString()));
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						// A typed material number that is not in the material records triggers an
						// alert and is blanked. A valid one is remembered in ViewState as the
						// current material.
						if(!InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
						}
						else
						{
							ViewState.Add("BomID",Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ;   WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"     name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" ondblclick=\"dblclick()\"   name=\"text{0}\" >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号" )
				{
					// The customer material input is always read-only. Its value comes either from
					// the chooser, through Session and used once, or from what was already posted.
					if(Session["strClientBomID"]!=null)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly    ondblclick=\"dblclick3()\"  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["strClientBomID"].ToString().Trim()));
						Session.Remove("strClientBomID");
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称" && Request.Form[string.Format("text{0}",(i-2).ToString())].ToString()!="")										
				{
					// Column i-2 from the name column is the material input (text4). The name is
					// looked up on every postback and HTML-encoded once, then used both as value
					// and as title so a long name shows on hover.
					string strTemp=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",(i-2).ToString())].ToString().Trim(),"BomName"));
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strTemp,strTemp);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格" && Request.Form[string.Format("text{0}",(i-3).ToString())].ToString()!="")
				{
					// Column i-3 from the spec column is also the material input, so name and spec
					// always follow the same material number.
					string strTemp=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",(i-3).ToString())].ToString().Trim(),"BomSpec"));
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" title=\"{2}\">",i.ToString(),strTemp,strTemp);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="仓库编号" )
				{
					// A depot chosen in the dialog replaces the typed value once. After that the
					// posted text is redrawn unchanged.
					if(Session["strStockID"]!=null)
					{
						string strT=Session["strStockID"].ToString().Trim();
						Session.Remove("strStockID");
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlEncode(strT));
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\" >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="批号")
				{
					// The batch number is only echoed back here. Its existence is checked when
					// AddRow validates the row.
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\" >",i.ToString());
					}
				}	
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位" && Session["strUnit"]!=null)
				{
					// A unit picked in the dialog wins, and it is also cached in ViewState so
					// later postbacks keep showing it after the Session entry is gone.
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Session["strUnit"].ToString()));
					ViewState.Add("strUnit",Session["strUnit"].ToString());
					Session.Remove("strUnit");
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
				{
					string strT=null;
					if(ViewState["strUnit"]==null)
					{
						// Column i-6 from the unit column is the material input. The material's
						// sales unit is looked up once and cached in ViewState until AddRow clears
						// it for the next row.
						strT=GetBomNameByBomID(Request.Form[string.Format("text{0}",(i-6).ToString())].ToString().Trim(),"Unit");
						ViewState.Add("strUnit",strT);
					}
					else
					{
						strT=ViewState["strUnit"].ToString();
					}
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   ondblclick=\"dblclick1()\"   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(strT));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="辅助单位")
				{
					// The auxiliary unit is read-only in the row and only echoes what was posted.
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"   readOnly   name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="辅助量")
				{
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text{0}\"  value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"    name=\"text{0}\"  >",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价"&&Request.Form[string.Format("text{0}",(i-9).ToString())].ToString()!="")
				{

					// Column i-9 from the price column is the material input. The reference price
					// is stored as "strPrice" so the unit-price column, drawn later in this pass,
					// can build its default from it.
					string strT=GetBomNameByBomID(Request.Form[string.Format("text{0}",(i-9).ToString())].ToString().Trim(),"Price");
					ViewState.Add("strPrice",strT);
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\" value=\"{1}\" >",i.ToString(),HttpUtility.HtmlEncode(strT));
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  disabled   name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量" && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
				{
					// A malformed quantity sets bMark. The amount, tax and total columns later in
					// this pass then render empty instead of calling float.Parse on bad text.
					if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
					{
						JSUtil.Alert(this,"您输入的数量有误！");
						bMark=true;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\" value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\">",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
				{
					// Fills a default net unit price only when the input is empty and both a
					// material and its reference price are known. It uses price times discount
					// over 100, so price 200 with fAgio 90 gives 180. ViewState["fAgio"] must
					// already hold a float, or the cast fails.
					if(ViewState["BomID"]!=null&&ViewState["strPrice"]!=null&&Request.Form[string.Format("text{0}",i.ToString())].ToString()=="")
					{
						float fMedium=(float.Parse(ViewState["strPrice"].ToString()))*((float)ViewState["fAgio"]/100);
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onblur=\"Blur()\"    name=\"text{0}\" value=\"{1}\">",i.ToString(),fMedium.ToString());
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
							bMark=true;
						}
						else if(ViewState["BomID"]!=null)
						{
							// A well-formed price is compared with the material's minimum sale
							// price. For example, with minimum 150, an entry of 140 triggers an
							// alert, is blanked and sets bMark, while 160 is kept.
							float fTemp=float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice"));
							if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim())<fTemp)
							{
								JSUtil.Alert(this," 物料的不含税单价不允许小于其最低售价！");
								DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
								bMark=true;
							}
							else
							{
								DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  value=\"{1}\">",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
							}
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\"  >",i.ToString());
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"    name=\"text{0}\">",i.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率")
				{
					// An empty input falls back to the remembered fCess. A non-empty input is
					// shown only if it is well-formed and listed in the tax-rate records;
					// otherwise the remembered rate is shown.
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						// strChooseCess is set in Page_Load when a rate came back from the rate
						// chooser. That rate overrides the typed text for this one pass, and the
						// flag is then removed.
						if(ViewState["strChooseCess"]!=null)
						{
							ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;     FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"]==null?"":ViewState["fCess"].ToString());
						}
						else if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"]==null?"":ViewState["fCess"].ToString());
						}
						else if(!InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"]==null?"":ViewState["fCess"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
							// A typed rate that passes both checks becomes the remembered fCess.
							// The tax, tax-inclusive price and total columns to the right use it
							// in this same pass.
							float fTemp=float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							ViewState.Add("fCess",fTemp);
						}
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;      FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"     ondblclick=\"dblclick2()\"     name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fCess"]==null?"":ViewState["fCess"].ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率" && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
				{
					// Malformed discounts and values over 100 are replaced by the remembered
					// fAgio. An accepted value becomes the new fAgio. For example, 95 is kept and
					// stored, while 120 or "9x" show the previous discount.
					if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
					}
					else
					{
						float fTemp=100;
						float fTF=float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
						if(fTemp<fTF)
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),Request.Form[string.Format("text{0}",i.ToString())].ToString());
							ViewState.Add("fAgio",float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString()));
						}
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\" name=\"text{0}\" value=\"{1}\" >",i.ToString(),ViewState["fAgio"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售金额"&&Request.Form[string.Format("text{0}",(i-2).ToString())].ToString().Trim()!=""&&Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim()!="")
				{
					// bMark is set when the quantity or unit price in this pass was rejected. The
					// computed cell is then left empty rather than calculated from rejected input.
					if(bMark)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						float fTemp1=float.Parse(Request.Form[string.Format("text{0}",(i-2).ToString())].ToString().Trim());
						float fTemp2=float.Parse(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim());
						// Amount is quantity (column i-2) times net unit price (column i-1). For
						// example, 3 × 180 gives 540.
						float fTemp=fTemp1*fTemp2;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fTemp.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售金额")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额" && Request.Form["text16"].ToString()!="" && Request["text15"].ToString()!="")
				{
					if(bMark)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						float fT=0;
						if(ViewState["fCess"]!=null)
						{
							// Tax uses the fixed inputs text16 (net unit price) and text15
							// (quantity) with the rate as a percentage. For example, 180 × 3 ×
							// 17/100 gives 91.8. When no rate is remembered the cell shows 0.
							fT=(float.Parse(Request.Form["text16"].ToString())*float.Parse(Request.Form["text15"].ToString()))*(float.Parse(ViewState["fCess"].ToString())/100);
						}
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\" name=\"text{0}\"  value=\"{1}\">",i.ToString(),fT.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价"&&Request["text16"].ToString()!="")
				{
					if(bMark)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						float fTemp=0;
						if(ViewState["fCess"]!=null)
						{
							// The factor is 1 + rate/100, so 180 at a rate of 17 becomes 180 ×
							// 1.17 = 210.6.
							fTemp=1+(float.Parse(ViewState["fCess"].ToString()))/100;
						}
						float fTemp1=(float.Parse(Request.Form["text16"].ToString().Trim()))*fTemp;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fTemp1.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计"&&Request.Form["text15"].ToString()!=""&&Request["text16"].ToString()!="")
				{
					if(bMark)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
					}
					else
					{
						float fT=0;
						if(ViewState["fCess"]!=null)
						{
							fT=1+((float)ViewState["fCess"])/100;
						}
						// The total is quantity × net unit price × (1 + rate/100). For example, 3
						// × 180 × 1.17 gives 631.8. ViewState["fCess"] is cast directly, so it
						// must hold a float, which Page_Load and the rate branch above both store.
						float fTemp=((float.Parse(Request.Form["text15"].ToString().Trim()))*(float.Parse(Request.Form["text16"].ToString())))*fT;
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\" value=\"{1}\" >",i.ToString(),fTemp.ToString());
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")
				{
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\"  >",i.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码" )
				{
					// A reason code from the chooser is shown once and then removed. A typed code
					// is only echoed here and is checked against the reason code table in AddRow.
					if(Session["strReasonCode"]!=null)
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlEncode(Session["strReasonCode"].ToString()));
						Session.Remove("strReasonCode");
					}
					else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\"  value=\"{1}\"  >",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%; \" type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\" >",i.ToString());
					}
				}	
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
				{
					string strT="OP";
					DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",i.ToString(),strT);
				}
				else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
				{
					// The remark input is limited to 16 characters in the browser. The server only
					// trims and HTML-encodes what it gets back.
					if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"   name=\"text{0}\"  value=\"{1}\">",i.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow].Cells[i].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  maxLength=\"16\"    name=\"text{0}\">",i.ToString());
					}
				}
			}
			// The chosen material has been used by every column in this pass, so it is cleared to
			// keep it from overriding the next postback.
			if(Session["BomID"]!=null)
			{Session.Remove("BomID");}
		}
		/// <summary>
		/// Commits the editing row and then, unless a save is in progress, appends and draws a new
		/// blank editing row. Validation stops at the first bad column with an alert. Values
		/// written before that column are left in the row, and Update then redraws the inputs so
		/// the user can correct them.
		/// </summary>
		private void AddRow()
		{
			// Any selection from before belongs to the old row layout, so it is dropped before
			// rows are added.
			if(ViewState["strDataGridSelection"]!=null)
			{
				ViewState.Remove("strDataGridSelection");
			}
			string strT=null;  //暂时存放物料销售单号
			string strT2=null;//暂时存放物料销售行号
			string strT3=null;
			bool bMark=false;
			string strStock=null;
			DataTable dtTemp=(DataTable)ViewState["dtInvoice"];
			int iRow=dtTemp.Rows.Count;
			// Validation runs only when rows exist and the editing row's inputs were posted. On
			// the very first add, the table is empty and the loop is skipped.
			if(iRow!=0&&Request.Form["text2"]!=null)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="行号")
					{
						// The row's index in the table is written back as its 1-based row number.
						dtTemp.Rows[iRow-1]["行号"]=iRow;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="库存")
					{
						// The option text is stored as the table value, and a one-letter stock
						// type is kept. The material check runs later in the loop and depends on
						// this letter, so the stock column must come before the material column.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="S--库存")
						{
							dtTemp.Rows[iRow-1]["库存"]="S.库存";
							strStock="S";
						}
						else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="N--非库存")
						{
							dtTemp.Rows[iRow-1]["库存"]="N.非库存";
							strStock="N";
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售订单号码")
					{
						// An empty order number is allowed only when the order-row input at i+1 is
						// also empty. A row number without an order is rejected.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							if(!InspectSaleOrder(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的销售订单号码有误！");
								bMark=true;
								break;
							}
							else
							{
								strT=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							}
						}
						else
						{
							if(Request.Form[string.Format("text{0}",(i+1).ToString())].ToString().Trim()!="")
							{
								JSUtil.Alert(this,"请输入销售订单号码！");
								bMark=true;
								break;
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售订单行号")
					{
						// The row number is checked against the order number in column i-1. An
						// order entered without a row number is rejected.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							if(!InspectSaleOrderRowID(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim(),Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
							{
								JSUtil.Alert(this,"您输入的销售订单行号有误！");
								bMark=true;
								break;
							}
							else
							{
								strT2=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							}
						}
						else
						{
							if(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim()!="")
							{
								JSUtil.Alert(this,"请输入销售订单行号！");
								bMark=true;
								break;
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料编号")
					{
						// The material must be present, exist in the records, not already appear
						// in another row and match the chosen stock type. Each failure stops
						// validation.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"物料编号不允许为空！");
							bMark=true;
							break;
						}
						else if(!InspectBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							bMark=true;
							break;
						}
						else if(iRow!=1&&InspectRepeatBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的物料编号重复！");
							bMark=true;
							break;
						}
						else if(!InsStockByBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),strStock))
						{
							if(strStock=="S")
							{
								JSUtil.Alert(this,"您输入的物料不是库存物料！");
							}
							else if(strStock=="N")
							{
								JSUtil.Alert(this,"您输入的物料不是非库存物料！");
							}
							bMark=true;
							break;
						}
						// strT3 keeps the validated material for the columns to its right
						// (customer material, name, spec, unit). It is written into the row only
						// after the loop.
						strT3=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="客户物料编号")
					{
						// The customer material is optional. When it is given, it must belong to
						// this material and to the customer kept in ViewState["strClientID"].
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							if(!InspectClientBomID(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim(),strT3,ViewState["strClientID"].ToString()))
							{
								JSUtil.Alert(this,"您输入的客户物料编号有误！");
								bMark=true;
								break;
							}
							else
							{
								dtTemp.Rows[iRow-1]["客户物料编号"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料名称")										
					{
						// Name and spec are always taken from the material records, whatever the
						// inputs showed.
						dtTemp.Rows[iRow-1]["物料名称"]=GetBomNameByBomID(strT3,"BomName");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="物料规格")
					{
						dtTemp.Rows[iRow-1]["物料规格"]=GetBomNameByBomID(strT3,"BomSpec");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="仓库编号")
					{
						// The depot is required. It is validated by the code before the first '.',
						// for example "W1" from "W1.Finished", but the full posted text is stored.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="")
						{
							JSUtil.Alert(this,"仓库编号不允许为空！");
							bMark=true;
							break;
						}
						string strTemp=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						string[] strTempArr=strTemp.Split('.');
						if(!InspectDepot(strTempArr[0]))
						{
							JSUtil.Alert(this,"您输入的仓库编号有误！");
							bMark=true;
							break;
						}
						else
						{
							dtTemp.Rows[iRow-1]["仓库编号"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="批号")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							// The default batch text placed in new rows is accepted as is without
							// a lookup. Any other non-empty batch must exist for that material and
							// depot.
							if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="**********")
							{
								dtTemp.Rows[iRow-1]["批号"]="**********";
							}
							else
							{
								// text4 and text8 are the material and depot inputs. These fixed
								// indexes rely on the column order defined in
								// shipment_addbom_Init.
								string strT5=Request.Form["text4"].ToString().Trim();
								string strT1=Request.Form["text8"].ToString().Trim();
								string strT4=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							
								if(!InspectBatchID(strT5,strT1,strT4))
								{
									JSUtil.Alert(this,"您输入的批号有误！");
									bMark=true;
									break;
								}
								else
								{
									dtTemp.Rows[iRow-1]["批号"]=strT4;
								}
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="单位")
					{
						// The unit cached by Update or picked in the dialog is used if present.
						// Otherwise it is looked up from the material.
						if(ViewState["strUnit"]!=null)
						{
							dtTemp.Rows[iRow-1]["单位"]=ViewState["strUnit"].ToString();
						}
						else
						{
							dtTemp.Rows[iRow-1]["单位"]=GetBomNameByBomID(strT3,"Unit");
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="定价" )
					{

						// The reference price is read for the material Update remembered in
						// ViewState["BomID"]. A missing entry there makes ToString throw.
						dtTemp.Rows[iRow-1]["定价"]=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price");
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="数量")
					{
						// The quantity is required and must pass the number-format check before it
						// is stored.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"数量不允许为空！");
							bMark=true;
							break;
						}
						if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的数量有误！");
							bMark=true;
							break;
						}
						else
						{
							dtTemp.Rows[iRow-1]["数量"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="辅助单位")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
						{
							dtTemp.Rows[iRow-1]["辅助单位"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="辅助量")
					{
						// An empty auxiliary quantity passes InspectData, so it is simply not
						// stored. A non-empty one must be a well-formed number.
						if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))		
						{
							JSUtil.Alert(this,"您输入的辅助量有误！");
							bMark=true;
							break;
						}
						else if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							dtTemp.Rows[iRow-1]["辅助量"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="不含税单价")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"不含税单价不能为空！");
							bMark=true;
							break;
						}
						if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))		
						{
							JSUtil.Alert(this,"您输入的不含税单价有误！");
							bMark=true;
							break;
						}
						else
						{
							// The net unit price may not be below the material's minimum sale
							// price. For example, with minimum 150, an entry of 140 stops
							// validation.
							float fTemp=float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice"));
							if(float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString())<fTemp)
							{
								JSUtil.Alert(this,"物料的不含税单价不能小于其最低售价！");
								bMark=true;
								break;
							}
							else
							{
								dtTemp.Rows[iRow-1]["不含税单价"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="销售金额")
					{
						// Stores quantity times unit price, recomputed from the posted text rather
						// than from the amount shown in the grid.
						float fTemp1=float.Parse(Request.Form[string.Format("text{0}",(i-2).ToString())].ToString().Trim());
						float fTemp2=float.Parse(Request.Form[string.Format("text{0}",(i-1).ToString())].ToString().Trim());
						dtTemp.Rows[iRow-1]["销售金额"]=fTemp1*fTemp2;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税率" && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						// The outer condition only excludes an exactly empty value. This catches
						// input made of spaces, which would trim to empty.
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()=="")
						{
							JSUtil.Alert(this,"税率不允许为空！");
							bMark=true;
							break;
						}
						else if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bMark=true;
							break;
						}
						else if(!InspectCess(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bMark=true;
							break;
						}
						else
						{
							float fT4=float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							dtTemp.Rows[iRow-1]["税率"]=fT4;
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="原因码" && Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
					{
						if(!InspectReasonCode(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))
						{
							JSUtil.Alert(this,"您输入的原因码有误！");
							bMark=true;
							break;
						}
						else
						{
							dtTemp.Rows[iRow-1]["原因码"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率" && Request.Form[string.Format("text{0}",i.ToString())].ToString()!="")
					{
						if(!InspectData(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()))		
						{
							JSUtil.Alert(this,"您输入的折扣率有误！");
							bMark=true;
							break;
						}
						else
						{
							// Discounts above 100 are rejected. An empty discount falls through to
							// the next branch, which uses the remembered fAgio.
							float fTemp=100;
							float fTF=float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim());
							if(fTemp<fTF)
							{
								JSUtil.Alert(this,"您输入的折扣率有误！");
								bMark=true;
								break;
							}
							else
							{
								dtTemp.Rows[iRow-1]["折扣率"]=float.Parse(Request.Form[string.Format("text{0}",i.ToString())].ToString());
							}
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="折扣率")
					{
						// With no discount typed, the row gets the current default discount.
						// ViewState["fAgio"] must hold a float.
						dtTemp.Rows[iRow-1]["折扣率"]=(float)ViewState["fAgio"];
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="税额")       
					{
						// The tax is stored only when a rate is remembered, using the same formula
						// Update displays.
						if(ViewState["fCess"]!=null)
						{
							dtTemp.Rows[iRow-1]["税额"]=((float.Parse(Request.Form["text15"].ToString())*float.Parse(Request.Form["text16"].ToString()))*(float.Parse(ViewState["fCess"].ToString())/100));
						}
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="含税单价")
					{
						// Same 1 + rate/100 factor as in Update. The factor stays 0 when no rate
						// is remembered.
						float fT=0;
						if(ViewState["fCess"]!=null)
						{
							fT=1+((float)ViewState["fCess"])/100;
						}
						float fT1=(float.Parse(Request.Form["text16"].ToString().Trim()))*fT;
						dtTemp.Rows[iRow-1]["含税单价"]=fT1;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="价税合计")   
					{
						float fT=0;
						if(ViewState["fCess"]!=null)
						{
							fT=1+((float)ViewState["fCess"])/100;
						}
						float fTemp=((float.Parse(Request.Form["text16"].ToString().Trim()))*(float.Parse(Request.Form["text15"].ToString())))*fT;
						dtTemp.Rows[iRow-1]["价税合计"]=fTemp;
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="状态")
					{
						dtTemp.Rows[iRow-1]["状态"]="NA.未审核";
					}
					else if(DataGridPro1.theDataGrid.Columns[i].HeaderText.ToString()=="备注")
					{
						if(Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
						{
							dtTemp.Rows[iRow-1]["备注"]=Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim();
						}
					}
				}
			}
			// On any failure the row is redrawn with the user's inputs through Update, and iFlag =
			// -1 tells the SaveAdd branch of Page_Load not to hand the table on. No new row is
			// added.
			if(bMark)
			{
				Update();
				iFlag=-1;
				return;
			}

			// Material, order and row number are written only after the whole row passed
			// validation. Each is guarded by whether its input was posted or non-empty.
			if(Request.Form["text4"]!=null)
			{
				dtTemp.Rows[iRow-1]["物料编号"]=strT3;
			}
			if(Request.Form["text2"]!=null&&Request.Form["text2"].ToString().Trim()!="")
			{
				dtTemp.Rows[iRow-1]["销售订单号码"]=strT;
			}
			if(Request.Form["text3"]!=null&&Request.Form["text3"].ToString().Trim()!="")
			{
				dtTemp.Rows[iRow-1]["销售订单行号"]=strT2;
			}
			
			// Clears the cached unit so the next editing row looks up its own unit.
			ViewState.Remove("strUnit");

			// A save commits the editing row without appending a new blank row, so the table
			// handed to the main frame holds only real rows.
			if(ViewState["SaveRecord"]!=null)
			{
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtInvoice",dtTemp);
				DataGridPro1.DataSource=dtTemp;
				DataGridPro1.DataBind();
				return;
			}

			// A new empty row becomes the editing row. Its cells are drawn as inputs below.
			DataRow NewItem;
			NewItem = dtTemp.NewRow();
			dtTemp.Rows.Add(NewItem);
			

			DataGridPro1.DataSource=dtTemp;
			DataGridPro1.DataBind();

			ViewState.Add("dtInvoice",dtTemp);   
			// The new row count is stored and read straight back, and it is the value shown in the
			// new row's row-number input.
			ViewState.Add("iRowCount",dtTemp.Rows.Count);

			int iRowCount=(int)ViewState["iRowCount"];
			iRow=dtTemp.Rows.Count;
			// The remembered material belonged to the committed row. Clearing it keeps price
			// defaults from carrying over to the blank row.
			if(ViewState["BomID"]!=null)
			{
				ViewState.Remove("BomID");
			}

			// Draws every column of the new last row as an empty input. Only the row number, stock
			// choice, a preset sales order, depot, batch, rate and discount get starting values.
			for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
			{
				if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="行号")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \" type=\"text\"  readOnly   name=\"text{0}\"  value=\"{1}\">",j.ToString(),iRowCount.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="库存")
				{
					// The stock select starts on the stock option, so a new row defaults to stock
					// material.
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<Select style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; \"   name=\"text{0}\"  > <OPTION>S--库存</OPTION> <OPTION>N--非库存</OPTION> </Select>",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单号码")
				{
					// When another frame passed a sales order, each new row starts with it filled
					// in.
					if(ViewState["strSaleOrderID"]==null)
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\">",j.ToString());
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   onblur=\"Blur()\"   ondblclick=\"dblSaleOrderID()\"   name=\"text{0}\"  value=\"{1}\">",j.ToString(),HttpUtility.HtmlEncode(ViewState["strSaleOrderID"].ToString()));
					}
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="销售订单行号")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblSaleOrderRowID()\"  onblur=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料编号")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   ondblclick=\"dblclick()\"  id=\"text1\"   name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="客户物料编号")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"   readOnly  ondblclick=\"dblclick3()\"   name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料名称")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="物料规格")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="仓库编号")
				{
					// The depot starts from ViewState["strStockID"], which Page_Load copies from
					// Session before calling AddRow. It must be present, or ToString throws.
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick5()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),HttpUtility.HtmlEncode(ViewState["strStockID"].ToString()));
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="批号")
				{
					// New rows start with the placeholder batch text that AddRow accepts without a
					// batch lookup.
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblBatchID()\"  name=\"text{0}\"  value=\"{1}\" >",j.ToString(),"**********");
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="单位")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   ondblclick=\"dblclick1()\"   type=\"text\" name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助单位")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;\"     type=\"text\" name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="辅助量")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;     FONT-SIZE: 9pt ; WIDTH: 100%;\"       type=\"text\" name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="数量")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="不含税单价")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税率")
				{
					// The rate starts as the remembered fCess, or empty if none is set.
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  ondblclick=\"dblclick2()\"    name=\"text{0}\" value=\"{1}\">",j.ToString(),ViewState["fCess"]==null?"":ViewState["fCess"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="税额")       
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\" onmousedown=\"Blur()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="折扣率")
				{
					// The discount starts as the remembered fAgio, which must be set before a row
					// is added.
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"  onblur=\"Blur()\"   name=\"text{0}\"  value=\"{1}\">",j.ToString(),ViewState["fAgio"].ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="定价")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   disabled  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="原因码")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"  ondblclick=\"dblclick6()\"  name=\"text{0}\">",j.ToString());
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="状态")                
				{
					string strT1="OP";
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   readOnly  name=\"text{0}\"  value=\"{1}\">",j.ToString(),strT1);
				}
				else if(DataGridPro1.theDataGrid.Columns[j].HeaderText.ToString()=="备注")
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;\"   type=\"text\"   maxLength=\"16\"  name=\"text{0}\">",j.ToString());
				}
				else
				{
					DataGridPro1.theDataGrid.Items[iRow-1].Cells[j].Text=string.Format("<INPUT  style=\" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;\" type=\"text\"   onmousedown=\"Blur()\" name=\"text{0}\">",j.ToString());
				}
			}
		}
		/// <summary>
		/// Remembers the clicked row index for DeleteRow. An index of -1 is ignored, so an earlier
		/// selection stays in place.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int iTemp=iMouseClickedRowIndex;
			if(iTemp!=-1)
			{
				ViewState.Add("strDataGridSelection",iTemp);
			}
		}

		/// <summary>
		/// Runs the request in a fixed order: login check, grid setup on first load, dialog
		/// triggers, then exactly one of the AddRow, SaveAdd or DeleteRowAdd commands. Each of
		/// these returns early. If none ran, it picks up a chosen tax rate and redraws the editing
		/// row with Update.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{        
			// 对单击选择按钮或行事件则调用下列函数进行处理
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				// Requests without a logged-in user id in Session are sent to the login page
				// before any grid work happens.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The selection handler is attached again on every request because event subscriptions
			// on the control do not survive between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// On first load the table schema is built to match the grid columns by name. The
			// DataColumn types decide how the strings AddRow writes are converted.
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,277);

				dtInvoice.Columns.Add(new DataColumn("行号",typeof(int)));
				dtInvoice.Columns.Add(new DataColumn("库存",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("销售订单号码",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("销售订单行号",typeof(int)));
				dtInvoice.Columns.Add(new DataColumn("物料编号",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("客户物料编号",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("物料名称",typeof(string)));
                dtInvoice.Columns.Add(new DataColumn("物料规格",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("仓库编号",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("批号",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("单位",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("辅助单位",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("辅助量",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("定价",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("折扣率",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("数量",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("不含税单价",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("销售金额",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("税率",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("含税单价",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("税额",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("价税合计",typeof(float)));
				dtInvoice.Columns.Add(new DataColumn("原因码",typeof(string)));
				dtInvoice.Columns.Add(new DataColumn("备注",typeof(string)));

				ViewState.Add("dtInvoice",dtInvoice);

				DataGridPro1.DataSource=dtInvoice;
				DataGridPro1.DataBind();
			}
        
			// Each hidden flag is set to "true" when a chooser is requested. The page resets it to
			// "false" in the browser, so the same request does not reopen the dialog on the next
			// postback.
			if(Request.Form["hiddenSaleOrderRowID"]!=null&&Request.Form["hiddenSaleOrderRowID"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenSaleOrderRowID.value=\"false\";");
				if(Request.Form["text2"]==null||Request.Form["text2"].ToString().Trim()=="")
				{
					JSUtil.Alert(this,"请先输入销售订单号码！");
				}
				else if(InspectSaleOrder(Request.Form["text2"].ToString().Trim()))
				{
					// The chooser for order rows gets the validated order number through Session,
					// so it can list only that order's lines.
					Session.Add("strTermSaleOrderID",Request.Form["text2"].ToString().Trim());
					JSUtil.OpenDialog(this,"salerow_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
				}
			}
			if(Request.Form["hiddenBomID"]!=null&&Request.Form["hiddenBomID"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenBomID.value=\"false\";");
				if(Request.Form["text1"]!=null)
				{
					// The stock choice of the editing row is passed on in Session["strInsDepot"]
					// as "S" or "N" before the material chooser opens.
					if(Request.Form["text1"].ToString().Trim()=="S--库存")
					{
						Session.Add("strInsDepot","S");
					}
					else if(Request.Form["text1"].ToString().Trim()=="N--非库存")
					{
						Session.Add("strInsDepot","N");
					}
					JSUtil.OpenDialog(this,"../Order/public_dialog.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
				}
			}
			if(Request.Form["hiddenClientBomID"]!=null&&Request.Form["hiddenClientBomID"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenClientBomID.value=\"false\";");
				if(Request.Form["text4"]==null||Request.Form["text4"].ToString().Trim()=="")
				{
					JSUtil.Alert(this,"请先输入物料编号！");
				}
				else if(InspectBomID(Request.Form["text4"].ToString().Trim()) && ViewState["strClientID"]!=null)
				{
					// Builds a filter text for the customer-material chooser from the customer and
					// material. Single quotes in the values are doubled so each one stays inside
					// its quoted literal.
					string strTerm=" 客户编号= '"+ViewState["strClientID"].ToString().Replace("'","''")+"' and  物料编号= '"+Request.Form["text4"].ToString().Trim().Replace("'","''")+"'";
					Session.Add("strSelectTerm",strTerm);
					JSUtil.OpenDialog(this,"../Order/clientbom_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
				}
			}
			if(Request.Form["hiddenBatchID"]!=null&&Request.Form["hiddenBatchID"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenBatchID.value=\"false\";");
				if(Request.Form["text4"]==null||Request.Form["text4"].ToString().Trim()=="")
				{
					JSUtil.Alert(this,"请先输入物料编号！");
				}
				else if(InspectBomID(Request.Form["text4"].ToString().Trim()))
				{
					if(Request.Form["text8"]==null||Request.Form["text8"].ToString().Trim()=="")
					{
						JSUtil.Alert(this,"请先输入仓库编号！");
					}
					else
					{
						// Only the depot code before the first '.' is checked and passed to the
						// batch chooser, matching how AddRow validates the depot.
						string[] strTempArr=Request.Form["text8"].ToString().Trim().Split('.');
						if(InspectDepot(strTempArr[0]))
						{
							Session.Add("strTermBomID",Request.Form["text4"].ToString().Trim());
							Session.Add("strTermStockID",strTempArr[0]);
							JSUtil.OpenDialog(this,"batchid_choose.aspx",480,350,"parent.frames[\"frame_below\"].shipment_addbom");
						}
					}
				}
			}
      
			// An add command first copies the defaults passed in Session (rate, discount, depot,
			// customer, sales order) into ViewState, where AddRow and Update read them. Each
			// Session entry is then removed.
			if(Session["AddRow"]!=null)
			{
				Session.Remove("AddRow");
				if(Session["fCess"]!=null)
				{
					ViewState.Add("fCess",(float)Session["fCess"]);
					Session.Remove("fCess");
				}
				if(Session["fAgio"]!=null)
				{
					ViewState.Add("fAgio",(float)Session["fAgio"]);
					Session.Remove("fAgio");
				}
				if(Session["strStockID"]!=null)
				{
					ViewState.Add("strStockID",Session["strStockID"].ToString());
					Session.Remove("strStockID");
				}
				if(Session["strClientID"]!=null)
				{
					ViewState.Add("strClientID",Session["strClientID"].ToString());
					Session.Remove("strClientID");
				}				
				if(Session["strPostSaleOrderID"]!=null)
				{
					ViewState.Add("strSaleOrderID",Session["strPostSaleOrderID"].ToString());
					Session.Remove("strPostSaleOrderID");
				}
				
				AddRow();
				return;
			}
      
			// A save commits the editing row first when it holds any input. If the table is
			// non-empty and no validation failed, the table is placed in Session["dtSave"] and the
			// main frame's form is submitted.
			if(Session["SaveAdd"]!=null)
			{
				Session.Remove("SaveAdd");

				DataTable dtTest=(DataTable)ViewState["dtInvoice"];
				if(dtTest.Rows.Count!=0)
				{
					if(HasData())
					{
						ViewState.Add("SaveRecord","yes");
						iFlag=0;
						AddRow();						
					}
					else if(dtTest.Rows.Count==1 && dtTest.Rows[0]["物料编号"].ToString().Trim()=="" && !HasData())
					{
						JSUtil.Alert(this,"请增加记录行！");
						return;
					}

					// iFlag is -1 only if AddRow just rejected the editing row. In that case
					// nothing is handed over and the redrawn row shows the error.
					if(iFlag!=-1 && ViewState["dtInvoice"]!=null)
					{
						DataTable dtSave=(DataTable)ViewState["dtInvoice"];
						Session.Add("dtSave",dtSave);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].shipment_main");
					}
				}
				else 
				{
					JSUtil.Alert(this,"请增加记录行！");
				}
				return;
			}
			// A delete command removes the selected row only if one was clicked. Without a
			// selection it returns without redrawing.
			if(Session["DeleteRowAdd"]!=null)
			{
				Session.Remove("DeleteRowAdd");
				if(ViewState["strDataGridSelection"]!=null)
				{					
					DeleteRow();					
				}				
				return ;
			}

			// A rate returned by the rate chooser is stored in ViewState. strChooseCess then makes
			// Update show this rate instead of the typed one, for this pass only.
			if(Session["fCess"]!=null)
			{
				float fTemp=(float)Session["fCess"];
				ViewState.Add("fCess",fTemp);
				ViewState.Add("strChooseCess","yes");
				Session.Remove("fCess");
			}
			// Every ordinary postback redraws the editing row. Without this, the bound grid would
			// show plain text instead of inputs.
			if(IsPostBack)
			{
				Update();
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit, because base.OnInit raises Init and the
		/// Init handler is only attached inside InitializeComponent.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load+=new System.EventHandler(this.Page_Load);
			this.Init+=new System.EventHandler(this.shipment_addbom_Init);
		}

		/// <summary>
		/// Adds the grid columns on every request, before postback data is processed. Their order
		/// fixes the text{index} names the rest of the page reads, such as text4 for the material,
		/// text8 for the depot, text15 for quantity and text16 for the net unit price.
		/// </summary>
		private void shipment_addbom_Init(object sender, System.EventArgs e)
		{
			BoundColumn dgc;

			//设置DataGrid的显示样式，使其全部填充当前屏幕
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			//定义DataGrid1的栏目和栏目标题等
			string[] genmxmc = {"行号","库存","销售订单号码",
								 "销售订单行号","物料编号","客户物料编号",
								 "物料名称","物料规格","仓库编号",
                                 "批号","单位","辅助单位",
                                    "辅助量","定价","折扣率",
								 "数量","不含税单价","销售金额",
								 "税率","含税单价","税额",
								  "价税合计","原因码","备注"};
       
			// Each header also serves as the DataField, so the grid binds to the table column with
			// the same name.
			for(int i=0;i<=genmxmc.GetUpperBound(0);i++)
			{
				dgc=new System.Web.UI.WebControls.BoundColumn();
				dgc.HeaderText=genmxmc[i];
				dgc.DataField=genmxmc[i];
				// The four required inputs (material, quantity, net unit price and depot) get the
				// MustFillItem header style. AddRow enforces the same four as non-empty.
				if(genmxmc[i]=="物料编号")
				{
					dgc.HeaderStyle.CssClass="MustFillItem";
			  	}
				if(genmxmc[i]=="数量")
				{
					dgc.HeaderStyle.CssClass="MustFillItem";
				}
				if(genmxmc[i]=="不含税单价")
				{
					dgc.HeaderStyle.CssClass="MustFillItem";
				}
				if(genmxmc[i]=="仓库编号")
				{
					dgc.HeaderStyle.CssClass="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(dgc);
			}
       
		}
			#endregion
		
	}
}
