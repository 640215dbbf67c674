/*
 * Keeps a sales quote's line items in a DataTable held in ViewState, binds it to DataGridPro1 and
 * renders the last grid row as raw HTML inputs named text0 to text15 by column index, so
 * Request.Form["textN"] holds the entry for column N. Page_Load acts on Session flags or on a
 * hidden field, and otherwise calls Update to redraw that row from the posted values. AddRow
 * validates and commits the row, DeleteRow removes the selected one, and lookup helpers share one
 * connection. Column order must match everywhere, since fields are found by index, by offsets and
 * by the fixed names text1, text7 and text8.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Configuration;
namespace brametra.SalesOrder.Price
{
	/// <summary>
	/// create_addbom 的摘要说明。
	/// </summary>
	public class create_addbom : System.Web.UI.Page
	{
		/// <summary>
		/// Grid that shows dtSale. Through theDataGrid.Items the page reaches row cells, and only
		/// the last item's cells are overwritten with input HTML, by Update and by AddRow.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Filled with the sixteen columns only on the first request in Page_Load, then stored in
		/// ViewState. Update, AddRow, DeleteRow, InspectRepeatBomID and HasData each read their own
		/// local copy from ViewState["dtSale"] instead of using this field.
		/// </summary>
		protected DataTable dtSale=new DataTable();		
		/// <summary>
		/// Shared by every lookup helper. Each helper closes it, reopens it for a single query and
		/// closes it again, so no open reader or open state carries over between calls. The
		/// connection string comes from the BrametraSqlConnectionString app setting.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// AddRow sets this to -1 when validation fails. The SaveAdd branch of Page_Load reads it
		/// after AddRow and submits the table only when it is not -1, so a bad row blocks saving.
		/// </summary>
		protected int iFlag = 0;//判断报价单是否已经保存过
		/// <summary>
		/// InsProductByBomID writes the product series of a matrix material here, and Page_Load
		/// passes it on through Session["strProduct"] before opening the item chooser. A new page
		/// object serves each request, so it starts null every time.
		/// </summary>
		protected string strProduct = null;//物料配制列
		/// <summary>
		/// 供物料编号列中的数据判断物料编号是否存在
		/// </summary>
		/// <param name="strBomID"></param>
		/// <returns></returns>
		private bool InspectBomID(string strBomID)
		{
			// Returns true when the material archive holds at least one row with exactly this ID.
			// A null ID is queried as the empty string rather than failing.
			bool b= false;
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection = sqlConnection1;
			// Closing first lets the Open call succeed even if an earlier step left the shared
			// connection open. Closing an already closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlComm.CommandText = "select  物料编号  from  物料档案_基本档案  where  物料编号=@BomID";
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BomID",strBomID==null ? "" : strBomID));
			System.Data.SqlClient.SqlDataReader dr = sqlComm.ExecuteReader();
			// Only the presence of a row matters; the returned value is never read.
			if(dr.Read())
			{
				b = true;				
			}
			dr.Close();	
			sqlConnection1.Close();	
			return b;
		}

		/// <summary>
		/// 供物料编号判断税率是否在表中
		/// </summary>
		/// <param name="strCess"></param>
		/// <returns></returns>
		private bool InspectCess(string strCess)
		{
			bool b= false;
			// Throws FormatException for text that is not a number, so callers run InspectData
			// first. AddRow and Update both do so before calling here.
			float fCess = float.Parse(strCess);
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			// The parsed float is formatted into the SQL text and compared for equality with the
			// stored 税率 value, so "17" and "17.0" produce the same query text.
			sqlComm.CommandText = string.Format("select   税率编号   from   基础信息_税率编号  where  税率={0}",fCess);
			System.Data.SqlClient.SqlDataReader dr = sqlComm.ExecuteReader();
			if(dr.Read())
			{
				b = true;				
			}
			dr.Close();	
			sqlConnection1.Close();	
			return b;
		}

		/// <summary>
		/// 通过物料编号获取不规格、物料名称、单位、售价
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		/// <param name="strFlag">标志字符串</param>
		/// <returns></returns>
		private string GetBomNameByBomID(string strBomID,string strFlag)
		{
			// Returns null when no row is found. Callers turn that into an empty string by
			// appending "" before they test or parse it.
			string strTemp=null;
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection = sqlConnection1;
			sqlConnection1.Close();
			sqlConnection1.Open();
			// The flag picks the column and table. BomSpec and BomName read the basic archive,
			// Unit reads the quantity archive, and Price and MinPrice read the cost archive. Any
			// other flag leaves the command with no text.
			if(strFlag=="BomSpec")
			{
				sqlComm.CommandText = "select   物料规格   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag=="BomName")
			{
				sqlComm.CommandText = "select   物料名称   from   物料档案_基本档案   where  物料编号=@BomID";
			}
			else if(strFlag=="Unit")
			{
				sqlComm.CommandText = "select  销售单位  from  物料档案_数量档案   where  物料编号=@BomID";
			}
			else if(strFlag=="Price")
			{
				sqlComm.CommandText = "select  参考售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			else if(strFlag=="MinPrice")
			{
				sqlComm.CommandText = "select  最低售价  from  物料档案_成本档案  where  物料编号=@BomID";
			}
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BomID",strBomID==null ? "" : strBomID));
			System.Data.SqlClient.SqlDataReader dr = sqlComm.ExecuteReader();
			if(dr.Read())
			{
				// Only the first column of the first row is used. A database null becomes an empty
				// string through ToString, and the value is trimmed.
				strTemp = dr[0].ToString().Trim();
			}
			dr.Close();	
			sqlConnection1.Close();	
			return strTemp;
		}

		/// <summary>
		/// 验证录入的数据是否为数字
		/// </summary>
		/// <param name="strTemp">字符串值</param>
		/// <returns></returns>
		private bool InspectData(string strTemp)
		{
			// Accepts only unsigned decimal text: digits plus at most one dot that is neither
			// first nor last. For example "12.5" passes, while ".5", "5.", "1.2.3", "-3" and "1e5"
			// fail. The local iFlag counts dots and hides the page field of the same name.
			int iFlag=0;
			for(int iRowCount=0;iRowCount<strTemp.Length;iRowCount++)
			{
				if(strTemp[iRowCount]<'0' || strTemp[iRowCount]>'9')
				{
					// A non-digit is allowed only when it is a dot strictly inside the string. Any
					// other character, or a dot in the first or last place, is rejected at once.
					if(strTemp[iRowCount]!='.' || iRowCount==0 ||  iRowCount>=(strTemp.Length-1) )
					{
						return false;
					}
				}
				if(strTemp[iRowCount]=='.')
				{
					iFlag++;
				}
			}
			// Reached when every dot was interior, so "1.2.3" gets this far and is rejected here
			// because it has two dots.
			if(iFlag>1)
			{
				return false;
			}
			// An empty string never enters the loop and is accepted, so callers check for empty
			// input themselves before calling.
			return true;
		}
		
		/// <summary>
		/// 返回物料编号是否为矩阵物料
		/// </summary>
		/// <param name="strBomID"></param>
		private bool InsProductByBomID(string strBomID)
		{
			// A null ID counts as not a matrix material, and no query is run.
			if(strBomID==null)
			{
				return false;
			}
			bool bFlag=false;
			System.Data.SqlClient.SqlCommand sqlComm = new System.Data.SqlClient.SqlCommand();
			sqlComm.Connection = sqlConnection1;
		    sqlConnection1.Close();
			sqlConnection1.Open();
			// Reads the matrix-parent flag and the product series for the ID from the design
			// archive.
			sqlComm.CommandText = " select   矩阵父项 , 产品系列   from   物料档案_设计档案   where   物料编号=@BomID";
			sqlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BomID",strBomID));
			System.Data.SqlClient.SqlDataReader dr = sqlComm.ExecuteReader();
			if(dr.Read())	
			{
				// A database null prints as an empty string, so this test keeps GetBoolean from
				// being called on a null flag. Such a row counts as not matrix.
				if(dr[0].ToString()!="")
				{	
					bFlag=dr.GetBoolean(0);
					if(bFlag)
					{
						// Side effect: the series of a matrix material is stored in strProduct for
						// Page_Load to hand to the chooser dialog. A non-matrix result leaves the
						// field unchanged.
						strProduct = dr[1].ToString().Trim();	
					}
				}
			}
			dr.Close();	
			sqlConnection1.Close();	
			return bFlag;
		}

		
		/// <summary>
		/// 刷新数据集
		/// </summary>
		protected void Update()
		{
			// Redraws the editing row after a postback. It binds the table, then replaces each
			// cell of the last grid item with an input whose value comes from the posted form,
			// from Session picks or from database lookups, and it recomputes the derived amounts.
			// It writes nothing into the DataTable; AddRow does that.
			DataTable dtSale =(DataTable)ViewState["dtSale"];
			// With no rows there is no editing item to draw into, so the grid is left as bound.
			if(dtSale.Rows.Count==0)
			{
				return;
			}
			// Set when the posted quantity or unit price is rejected. The derived columns later in
			// the loop read it and render empty inputs instead of parsing bad text.
			bool bScaleError=false;
			int iRowCountDataGrid;
			// Binding first creates the grid items whose cell text is then overwritten; binding
			// after the loop would throw the inputs away.
			DataGridPro1.DataSource=dtSale;
			DataGridPro1.DataBind();
			iRowCountDataGrid=dtSale.Rows.Count;
			// Index of the last grid item, the only row that gets inputs; earlier rows keep their
			// bound plain values. With 3 rows this is item 2.
			iRowCountDataGrid=iRowCountDataGrid-1;
			// Despite its name, iRowCount is the column index here. It is also the N in the input
			// name textN, so the posted field for each column is found by its position.
			for(int iRowCount=0;iRowCount<dtSale.Columns.Count;iRowCount++)
			{
				if(dtSale.Columns[iRowCount].Caption.ToString()=="行号")
				{
					int iTemp = dtSale.Rows.Count;
					// Browsers do not post disabled inputs, so the row number is never read back
					// from the form. It is always rebuilt from the row count.
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%; "+@"""" + " type="+@"""" +"text"+@""""+"  disabled  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),iTemp.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="物料编号")
				{
					// A material ID picked in a dialog and left in Session takes priority over
					// what was typed. It is copied into ViewState["BomID"] for the price lookups
					// and removed from Session at the end of this method.
					if(Session["BomID"]!=null)
					{
						ViewState.Add("BomID",Session["BomID"].ToString());
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%; "+@"""" + " type="+@"""" +"text"+@"""" +" ondblclick="+@"""" +"dblclick()" +@""""+" "+"name="+@""""+"text{0}"+@""""+"  value="+@""""+"{1}"+@""""+" >";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(Session["BomID"].ToString()));
					}
					else if(Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
					{
						// A typed ID that is not in the material archive brings up an alert and
						// leaves the field empty. ViewState["BomID"] is not updated, so it keeps
						// any earlier value.
						if(InspectBomID(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@""""+" type="+@"""" +"text"+@"""" +" ondblclick="+@"""" +"dblclick()" +@""""+" "+"name="+@""""+"text{0}"+@""""+" >";
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
						}
						else
						{
							// The checked ID is kept for the 定价, 报价单价 and 折扣金额 steps later in this
							// request and for AddRow.
							ViewState.Add("BomID",Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim());
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    "+
								@" FONT-SIZE: 9pt  ;   WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" ondblclick="+@"""" +"dblclick()" +@""""+" "+"name="+@""""+"text{0}"+@""""+"  value="+@""""+"{1}"+@""""+">";
							// Values from the user or the database are HTML-encoded because they
							// are placed inside a quoted value attribute.
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()));
						}
					}
					else
					{
						// Nothing posted yet, so the cell gets an empty ID box that still opens
						// the picker on double-click.
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   "+
							@" FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" ondblclick="+@"""" +"dblclick()" +@""""+" "+"name="+@""""+"text{0}"+@""""+" >";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="物料名称" && Request.Form[string.Format("text{0}",(iRowCount-1).ToString())]!=null && Request.Form[string.Format("text{0}",(iRowCount-1).ToString())].ToString()!="")
				{
			
					// The material ID sits one column to the left, so textN-1 here is text1. The
					// name is looked up again on each postback and shown both as the value and as
					// the title tooltip.
					string strTemp=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",(iRowCount-1).ToString())].ToString().Trim(),"BomName"));
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+"  name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" title="+@""""+"{2}"+@""""+">";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),strTemp,strTemp);
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="物料名称")
				{
					// With no ID posted, the name box stays empty.
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+"  "+"name="+@""""+"text{0}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="物料规格" && Request.Form[string.Format("text{0}",(iRowCount-2).ToString())]!=null && Request.Form[string.Format("text{0}",(iRowCount-2).ToString())].ToString()!="")
				{
					// Two columns to the left of the spec column is again text1, the material ID.
					string strTemp=HttpUtility.HtmlEncode(GetBomNameByBomID(Request.Form[string.Format("text{0}",(iRowCount-2).ToString())].ToString().Trim(),"BomSpec"));
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+"   BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt  ; WIDTH: 100%; "+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+"  name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" title="+@""""+"{2}"+@""""+">";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),strTemp,strTemp);
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="物料规格")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+"  "+"name="+@""""+"text{0}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="单位" && Session["strUnit"]!=null)
				{
					// A unit picked in the unit dialog arrives through Session["strUnit"]. It is
					// shown, cached in ViewState and removed from Session so that it applies only
					// once.
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" ondblclick="+@""""+"dblclick1()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(Session["strUnit"].ToString()));
					ViewState.Add("strUnit",Session["strUnit"].ToString());
					Session.Remove("strUnit");					
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="单位")
				{
					string strUnit=null;
					// The first lookup of the sales unit is cached in ViewState. Later postbacks
					// reuse it until AddRow clears the cache when a row is committed.
					if(ViewState["strUnit"]==null)
					{
						// Counting three columns left from the unit column gives text1, the
						// material ID. This branch expects that field to be present in the post.
						strUnit=GetBomNameByBomID(Request.Form[string.Format("text{0}",(iRowCount-3).ToString())].ToString().Trim(),"Unit");
						ViewState.Add("strUnit",strUnit);
					}
					else
					{
						strUnit=ViewState["strUnit"].ToString();
					}
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;    "+
						@" FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" ondblclick="+@""""+"dblclick1()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(strUnit));
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="定价" && Request.Form[string.Format("text{0}",(iRowCount-4).ToString())]!=null && Request.Form[string.Format("text{0}",(iRowCount-4).ToString())].ToString()!="")
				{
					// Four columns left of the list price is text1. The reference price is cached
					// in ViewState["strPrice"] to seed the default unit price below; a missing
					// price is cached as null.
					string strPrice = GetBomNameByBomID(Request.Form[string.Format("text{0}",(iRowCount-4).ToString())].ToString().Trim(),"Price");
					ViewState.Add("strPrice",strPrice);
					// The list price is shown disabled, so it is never posted back and is always
					// reloaded from the database.
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" "+"disabled "+"   name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),strPrice);
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="定价")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+"  BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%; "+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" "+"disabled "+"   name="+@""""+"text{0}"+@""""+" >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="报价数量" && Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null &&  Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
				{
					// The quantity must pass InspectData. On failure the box is cleared, and
					// bScaleError stops the amount columns from being computed from the bad value.
					if(InspectData(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
					{
						JSUtil.Alert(this,"您输入的报价数量有误！");
						bScaleError=true;
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@""""+" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";	
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());							
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+">";							
						// A valid quantity is echoed back unchanged into the box.
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="报价数量")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="报价单价")
				{
					// A default price is filled in only when the unit price box was posted but
					// left empty, and both an ID and its list price are known.
					if(ViewState["BomID"]!=null && ViewState["strPrice"]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null 
						&& Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()=="")
					{
						// Default price = list price × discount rate ÷ 100. With a list price of 6
						// and ViewState["fAgio"] of 90, the box shows 6 × 0.9 = 5.4. fAgio must
						// have been stored as a boxed float for this cast to succeed.
						float fResult = float.Parse(ViewState["strPrice"].ToString())*((float)ViewState["fAgio"]/100);
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" "+
							@" onblur="+@""""+"Blur()"+@"""" +"  "+
							@"   name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+">";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fResult.ToString());				
					}
					else if(Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
					{
						// A typed price that is not plain decimal text is rejected and sets
						// bScaleError.
						if(InspectData(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的报价单价有误！");
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
								@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";						
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
							bScaleError=true;
						}
						else if(ViewState["BomID"]!=null)
						{
							// Minimum sale price of the remembered ID. Appending "" turns a
							// missing value into "", which the next line treats as a minimum of 0.
							string strMinPrice = GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice") + "";
							float fMinPrice = strMinPrice == "" ? 0F : float.Parse(strMinPrice);
							// A price below the minimum is cleared with an alert and sets
							// bScaleError; for example 4 against a minimum of 5. A price equal to
							// the minimum is allowed.
							if(float.Parse(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())<fMinPrice)
							{
								JSUtil.Alert(this," 此物料的报价单价不允许小于其最低售价！");
								DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
									@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";						
								DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
								bScaleError=true;
							}
							else
							{
								DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
									@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+" "+"value="+@""""+"{1}"+@""""+">";							
								DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString());
							}
						}
						else
						{
							// Without a remembered material ID, the price box is drawn empty even
							// though a value was posted.
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
								@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+"  >";							
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
						}		
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="税率")
				{
					if(Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
					{ 
						// Page_Load sets strChooseCess when a tax rate came back from the tax
						// dialog in this request. The chosen rate in ViewState["fCess"] is shown
						// instead of the posted text, and the flag is cleared so that it applies
						// once.
						if(ViewState["strChooseCess"]!=null)
						{
							ViewState.Remove("strChooseCess");
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
								@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fCess"].ToString());
						}
						else if(InspectData(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
						{
							// Non-numeric input is replaced without an alert by the last accepted
							// rate from ViewState["fCess"].
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH:100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
								@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fCess"].ToString());									
						}
						else if(InspectCess(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
						{
							// A number that is not in the tax-rate table is likewise reverted to
							// the last accepted rate.
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
								@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fCess"].ToString());
						}
						else
						{
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    "+
								@" FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" "+
								@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";									
							DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString());
							// An accepted rate becomes the new ViewState["fCess"], stored as a
							// float so that the (float) casts in later columns and later requests
							// can unbox it.
							float fCess = float.Parse(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim());
							ViewState.Add("fCess",fCess);
						}
					}
					else
					{
						// An empty box is refilled with the current rate. This branch and the ones
						// above expect ViewState["fCess"] to be set; Page_Load copies it from
						// Session when a row is added.
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    "+
							@" FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" "+
							@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";									
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fCess"].ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="产品配制")//产品配制
				{
					// A configuration chosen in the item dialog arrives through
					// Session["strProductItem"]. It is shown once and then removed from Session.
					if(Session["strProductItem"]!=null)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" "+"readOnly"+"  ondblclick="+@""""+"dblclick3()"+@"""" +" "+"name="+@""""+"text{0}"+@""""+" "+"value="+@""""+"{1}"+@""""+" >";									
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(Session["strProductItem"].ToString().Trim()));
						Session.Remove("strProductItem");
					}
					else if(Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
					{
						// The box is readOnly, so the user cannot type into it. Unlike a disabled
						// input, its value is still posted, and it is echoed back here on each
						// postback.
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" "+
							@" "+"readOnly"+"  ondblclick="+@""""+"dblclick3()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" "+"value="+@""""+"{1}"+@""""+" >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),HttpUtility.HtmlEncode(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()));
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" "+"readOnly"+"  ondblclick="+@""""+"dblclick3()"+@"""" +"  "+"name="+@""""+"text{0}"+@""""+" "+">";									
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
					
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="折扣率" && Request.Form[string.Format("text{0}",iRowCount.ToString())]!=null && Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()!="")
				{
					// An invalid discount rate is replaced by the last accepted one in
					// ViewState["fAgio"].
					if(InspectData(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString().Trim())==false)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@"""" +" "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fAgio"].ToString());
					}
					else
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@"""" +" name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString());
						// A valid rate becomes the new ViewState["fAgio"] as a float, which the
						// default unit price and the discount amount both use.
						ViewState.Add("fAgio", float.Parse(Request.Form[string.Format("text{0}",iRowCount.ToString())].ToString()));
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="折扣率")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
						@" onblur="+@""""+"Blur()"+@"""" +
						@" "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),ViewState["fAgio"].ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="报价金额" && Request.Form[string.Format("text{0}",(iRowCount-2).ToString())].ToString().Trim()!="" && Request.Form[string.Format("text{0}",(iRowCount-1).ToString())].ToString().Trim()!="")
				{
					// The quote amount column comes after the quantity and unit price columns, so
					// bScaleError already reflects their checks when this runs. If either value
					// was rejected, the amount is left empty.
					if(bScaleError)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+"  >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
					else
					{
						float fFirstValue=float.Parse(Request.Form[string.Format("text{0}",(iRowCount-2).ToString())].ToString().Trim());
						float fSecondValue=float.Parse(Request.Form[string.Format("text{0}",(iRowCount-1).ToString())].ToString().Trim());
						// Amount = quantity (textN-2) × unit price (textN-1). For 10 units at 5.4
						// it shows 54.
						float fTemp = fFirstValue*fSecondValue;
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fTemp.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="报价金额")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
						@"  "+"name="+@""""+"text{0}"+@""""+"  >";	
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="税额" && Request.Form["text8"]!=null && Request["text7"]!=null && Request.Form["text8"].ToString()!="" && Request["text7"].ToString()!="")
				{	
					// text7 and text8 are the quantity and unit price inputs, named by their fixed
					// column positions. The tax amount is skipped when either value was rejected.
					if(bScaleError)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+"  >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
					else
					{
						// Tax = unit price × quantity × rate ÷ 100. With a price of 5, a quantity
						// of 10 and a rate of 17: 5 × 10 × 0.17 = 8.5.
						float fTemp=float.Parse(Request.Form["text8"].ToString())*float.Parse(Request.Form["text7"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" "+
							@" onmousedown="+@"""" +"Blur()"+@""""+" "+"name="+@""""+"text{0}"+@""""+"  value="+@""""+"{1}"+@""""+">";	
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fTemp.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="税额")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
						@"  "+"name="+@""""+"text{0}"+@""""+"  >";	
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="含税单价" && Request.Form["text8"]!=null &&  Request["text8"].ToString()!="")
				{
					if(bScaleError)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+"  >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
					else
					{
						// Tax-inclusive unit price = unit price × (1 + rate ÷ 100). A price of 5
						// at a rate of 17 gives 5 × 1.17 = 5.85.
						float fTemp=1+(float)ViewState["fCess"]/100;
						float fPrice=float.Parse(Request.Form["text8"].ToString().Trim())*fTemp;
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fPrice.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="含税单价")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
						@"  "+"name="+@""""+"text{0}"+@""""+"  >";	
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="折扣金额" && Request.Form["text7"]!=null &&  Request["text7"].ToString()!="")
				{
					if(bScaleError)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+"  >";							
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
					else if(ViewState["BomID"]!=null)
					{
						// Discount share = (100 − discount rate) ÷ 100, so a rate of 90 gives 0.1.
						float fFirst=(100-float.Parse(ViewState["fAgio"].ToString()))/100;
						string strPrice=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price")+"";
						float fSecond=strPrice=="" ? 0F : float.Parse(strPrice);
						// Discount amount = quantity × list price × share. The list price is read
						// again for the remembered ID, and a missing price counts as 0. For 10
						// units at a list price of 6 and a rate of 90: 10 × 6 × 0.1 = 6.
						float fResult=float.Parse(Request.Form["text7"].ToString().Trim())*fSecond*fFirst;
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@" name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fResult.ToString());
					}
					else
					{
						// With no remembered ID there is no list price, so the discount amount box
						// stays empty.
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@" name="+@""""+"text{0}"+@""""+"  >";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="折扣金额")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
						@"  "+"name="+@""""+"text{0}"+@""""+"  >";
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="价税合计" && Request.Form["text7"].ToString()!="" && Request["text8"].ToString()!="")
				{
					if(bScaleError)
					{
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+"  >";	
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());						
					}
					else
					{
						float fTemp=1+(float)ViewState["fCess"]/100;
						// Total with tax = quantity × unit price × (1 + rate ÷ 100). For example
						// 10 × 5 × 1.17 = 58.5.
						float fPrice=float.Parse(Request.Form["text7"].ToString().Trim())*float.Parse(Request.Form["text8"].ToString())*fTemp;
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+" >";
						DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString(),fPrice.ToString());
					}
				}
				else if(dtSale.Columns[iRowCount].Caption.ToString()=="价税合计")
				{
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
						@"  "+"name="+@""""+"text{0}"+@""""+"  >";	
					DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRowCountDataGrid].Cells[iRowCount].Text,iRowCount.ToString());
				}
			}
			// The ID picked in the dialog is removed only after all columns are drawn, so it is
			// used in exactly one redraw.
			if(Session["BomID"]!=null)
			{
				Session.Remove("BomID");
			}
		}

		/// <summary>
		/// 判断其物料行是否重复
		/// </summary>
		/// <param name="strBomID"></param>
		/// <returns></returns>
		private bool InspectRepeatBomID(string strBomID)
		{
			// Returns true when any row of the stored table already has this ID in column 1. The
			// check covers every row, including the row being committed.
			DataTable dtSale =(DataTable)ViewState["dtSale"];		
			for(int iRowCount=0;iRowCount<dtSale.Rows.Count;iRowCount++)
			{
				// CompareTo is a culture-aware string comparison, and 0 means equal. The stored
				// value is trimmed, as the typed one is by the caller.
				if(strBomID.CompareTo(dtSale.Rows[iRowCount][1].ToString().Trim())==0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 焦点
		/// </summary>
		private void GetFocus()
		{
			// Registers a script that focuses the material ID input (id text1) when the window
			// loads, if that element exists.
			string strScript=null;
			strScript = "<script language=javascript for='window' event='onload'>";
			strScript += "if (document.all.text1!=null) {window.focus(); document.all.text1.focus();}";
			strScript += "</script>";
			// The timestamp makes the key differ from call to call, because RegisterStartupScript
			// ignores a second script under a key it already has.
			RegisterStartupScript("firstfocus1"+System.DateTime.Now.ToString(),strScript);
		}

		/// <summary>
		/// 写DataGrid行
		/// </summary> 
		private void AddRow()
		{
			// Any grid selection is dropped, so a later delete command cannot act on a stale row
			// index.
			if (ViewState["strDataGridSelection"]!=null)
			{
				ViewState.Remove("strDataGridSelection");
			}
			string strBomID=null;
			bool bFlag = false;
			DataTable dtSale =(DataTable)ViewState["dtSale"];
			// Before a row is added, the last row of the table is the one the user has been
			// editing, and its values are committed from the form.
			int iRow =dtSale.Rows.Count;//行记数
			if(iRow!=0)
			{
				// Columns are processed left to right, and the order matters. The ID in column 1
				// sets strBomID before the name, spec and unit lookups use it, and the first
				// failed check breaks out of the loop.
				for(int iColumn=0;iColumn<dtSale.Columns.Count;iColumn++)
				{
					if(dtSale.Columns[iColumn].Caption.ToString()=="行号")//行号
					{
						// Row numbers start at 1, so the last of 3 rows gets 3.
						dtSale.Rows[iRow-1][iColumn]=iRow;
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="物料编号") //物料编号
					{
						// The commit stops with an alert if the ID is empty, is not in the
						// archive, or is already used in another row.
						if(Request.Form[string.Format("text{0}",iColumn.ToString())]==null || Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"物料编号不允许为空！");
							bFlag=true;
							break;
						}
						else if(InspectBomID(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的物料编号有误！");
							bFlag=true;
							break;
						}
						else if(iRow!=1 && InspectRepeatBomID(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==true)
						{
							// With only one row there is nothing to clash with, so the duplicate
							// check runs from the second row on.
							JSUtil.Alert(this,"您输入的物料编号重复！");
							bFlag = true;
							break;
						}
						else
						{
							strBomID=Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim();
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="物料名称")//物料名称
					{
						// If the ID check had failed the loop would already have stopped, so these
						// lookups always see a checked ID.
						dtSale.Rows[iRow-1][iColumn]=GetBomNameByBomID(strBomID,"BomName");
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="物料规格")//物料规格
					{
						dtSale.Rows[iRow-1][iColumn]=GetBomNameByBomID(strBomID,"BomSpec");
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="单位")//单位
					{
						// A unit that Update cached from a pick or a lookup takes priority over a
						// fresh lookup.
						if(ViewState["strUnit"]!=null)
						{
							dtSale.Rows[iRow-1][iColumn]=ViewState["strUnit"].ToString();
						}
						else
						{
							dtSale.Rows[iRow-1][iColumn]=GetBomNameByBomID(strBomID,"Unit");
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="定价")//定价
					{
						// Reads ViewState["BomID"], which Update sets when it accepts the ID, so
						// an earlier postback through Update is required. A missing price is
						// stored as DBNull because the column is typed Single.
						string strPrice=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price")+"";
						dtSale.Rows[iRow-1][iColumn]=strPrice=="" ? (object)DBNull.Value : strPrice;
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="报价数量")//报价数量
					{
						// The quantity and the unit price must both be present and be plain
						// decimal text. The alert text names the column.
						if(Request.Form[string.Format("text{0}",iColumn.ToString())]==null || Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"报价数量不允许为空！");
							bFlag=true;
							break;
						}
						else if(InspectData(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,string.Format("您输入的{0}有误！",dtSale.Columns[iColumn].Caption.ToString()));
							bFlag=true;
							break;							
						}
						else
						{
							dtSale.Rows[iRow-1][iColumn]=Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim();
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="报价单价")//报价单价
					{
						if(Request.Form[string.Format("text{0}",iColumn.ToString())]==null || Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()=="")
						{
							JSUtil.Alert(this,"报价单价不能为空！");
							bFlag=true;
							break;
						}
						else if(InspectData(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,string.Format("您输入的{0}有误！",dtSale.Columns[iColumn].Caption.ToString()));
							bFlag=true;
							break;																													
						}
						else if((GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice")+"")!="" && float.Parse(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString())<float.Parse(GetBomNameByBomID(ViewState["BomID"].ToString(),"MinPrice")))
						{
							// The minimum price is looked up twice: once to see whether it exists,
							// then again to parse and compare it. When no minimum exists, this
							// check is skipped.
							JSUtil.Alert(this,"报价单价不能小于最低售价！");
							bFlag=true;
							break;
						}
						else
						{	
							dtSale.Rows[iRow-1][iColumn]=Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim();
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="报价金额")//报价金额
					{
						// Amount = quantity × unit price, read from the two columns to the left,
						// which were checked above. For example 10 × 5.4 = 54.
						float fFirstValue=float.Parse(Request.Form[string.Format("text{0}",(iColumn-2).ToString())].ToString().Trim());
						float fSecondValue=float.Parse(Request.Form[string.Format("text{0}",(iColumn-1).ToString())].ToString().Trim());
						float fTemp=fFirstValue*fSecondValue;
						dtSale.Rows[iRow-1][iColumn]=fTemp;
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="税率" && Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()!="")//税率
					{
						// The outer test rejects only a value that is exactly empty. Text made of
						// spaces gets past it and is caught here after trimming. An empty tax rate
						// skips this whole branch and leaves the cell unset.
						if(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim()=="")
						{
							JSUtil.Alert(this,"税率不允许为空！");
							bFlag=true;
							break;
						}
						else if(InspectData(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bFlag=true;
							break;
						}
						else if(InspectCess(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的税率有误！");
							bFlag=true;
							break;
						}
						else
						{
							// The rate is stored in the row as a float. Unlike Update, this does
							// not change ViewState["fCess"], which the later tax columns use.
							float fTemp=float.Parse(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim());
							dtSale.Rows[iRow-1][iColumn]=fTemp;
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="产品配制" && Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()!="")
					{
						// A configuration is stored only when text1 names a matrix material; for
						// other materials the posted text is dropped without an alert. The call
						// also fills strProduct as a side effect.
						if(InsProductByBomID(Request.Form["text1"].ToString().Trim())==true)
						{
							dtSale.Rows[iRow-1][iColumn]=Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim();
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="折扣率" && Request.Form[string.Format("text{0}",iColumn.ToString())].ToString()!="")
					{
						if(InspectData(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString().Trim())==false)
						{
							JSUtil.Alert(this,"您输入的折扣率有误！");
							bFlag=true;
							break;
						}
						else
						{
							// Unlike Update, a valid rate here is written to the row but not to
							// ViewState["fAgio"].
							dtSale.Rows[iRow-1][iColumn]=float.Parse(Request.Form[string.Format("text{0}",iColumn.ToString())].ToString());
						}
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="折扣率")
					{
						// An empty discount box falls back to the current ViewState["fAgio"].
						dtSale.Rows[iRow-1][iColumn]=(float)ViewState["fAgio"];
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="税额")//税额
					{
						// Same tax formula as in Update, stored as a number: 10 × 5 × 17 ÷ 100 =
						// 8.5.
						dtSale.Rows[iRow-1][iColumn]=float.Parse(Request.Form["text7"].ToString())*float.Parse(Request.Form["text8"].ToString())*(float.Parse(ViewState["fCess"].ToString())/100);
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="含税单价") //含税单价
					{
						float fTemp=1+(float)ViewState["fCess"]/100;
						float fPrice=float.Parse(Request.Form["text8"].ToString().Trim())*fTemp;
						dtSale.Rows[iRow-1][iColumn]=fPrice;
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="折扣金额")//折扣金额
					{
						// Same discount amount formula as in Update. The list price is looked up
						// again rather than read from the 定价 column.
						float fFirst=(100-float.Parse(ViewState["fAgio"].ToString()))/100;
						string strPrice=GetBomNameByBomID(ViewState["BomID"].ToString(),"Price")+"";
						float fSecond=strPrice=="" ? 0F : float.Parse(strPrice);
						float fResult=float.Parse(Request.Form["text7"].ToString().Trim())*fSecond*fFirst;
						dtSale.Rows[iRow-1][iColumn]=fResult;
					}
					else if(dtSale.Columns[iColumn].Caption.ToString()=="价税合计")//价税合计
					{
						float fTemp=1+(float)ViewState["fCess"]/100;
						float fPrice=float.Parse(Request.Form["text8"].ToString().Trim())*float.Parse(Request.Form["text7"].ToString())*fTemp;
						dtSale.Rows[iRow-1][iColumn]=fPrice;
					}
				}
			}
			// On any failure the editing row is redrawn from the form so the user's input is kept.
			// Setting iFlag to -1 tells the save path not to submit.
			if(bFlag==true)
			{ 
				Update();
				iFlag = -1;
				return;
			}
			// The ID is written into column 1 only after the loop succeeded and a text1 field was
			// posted.
			if(Request.Form["text1"]!=null && bFlag!=true)
			{
				dtSale.Rows[iRow-1][1]=strBomID;
			}
			// Clearing the cached unit makes the next row look up its own unit.
			this.ViewState.Remove("strUnit");
			// In save mode the edited row is committed as it stands and no blank row is appended.
			// Page_Load then submits the table.
			if(ViewState["SaveRecord"]!=null)//保存状态下每次修改后进行保存
			{
				ViewState.Remove("SaveRecord");
				ViewState.Add("dtSale",dtSale);
				DataGridPro1.DataSource=dtSale;
				DataGridPro1.DataBind();				
			}			
			else
			{
				// On the very first add the table is empty, so it just gets its first blank row
				// and there is nothing to validate.
				if(iRow == 0)// 如果原本没有line
				{
					DataRow dr;
					dr = dtSale.NewRow();
					dtSale.Rows.Add(dr);
				}
				else if(iRow!=0 && bFlag!=true && Request.Form["text1"].ToString()!="" && Request.Form["text8"].ToString()!="" &&  Request.Form["text7"].ToString()!="")//如果原本有记录添加新一行
				{
					// A new blank row is appended only when the ID, the unit price and the
					// quantity were all posted non-empty; otherwise the same row stays in edit.
					DataRow dr;
					dr = dtSale.NewRow();
					dtSale.Rows.Add(dr);
				}
				DataGridPro1.DataSource=dtSale; 
				DataGridPro1.DataBind();
				ViewState.Add("dtSale",dtSale);
				// The row count is kept in ViewState and used below as the number shown in the new
				// row's 行号 box.
				ViewState.Add("iRowCount", dtSale.Rows.Count);
				int iRowCount = (int) ViewState["iRowCount"];
				iRow= dtSale.Rows.Count;
				// The remembered ID belonged to the committed row, so it is dropped before the
				// next row is edited.
				if(ViewState["BomID"]!=null)
				{
					ViewState.Remove("BomID");
				}
				// Draws empty inputs into the new last row, using the same textN naming that
				// Update later reads back.
				for (int nColCount=0;nColCount<dtSale.Columns.Count;nColCount++)//字段名称
				{
					if(dtSale.Columns[nColCount].Caption.ToString()=="行号")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt ; WIDTH: 100%; "+@"""" + " type="+@"""" +"text"+@""""+"  disabled  "+
							@" name="+@""""+"text{0}"+@""""+"  value="+@""""+"{1}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString(),iRowCount.ToString());

					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="物料编号")
					{
						// Only this input gets id text1, which GetFocus's script looks up. Its
						// name is also text1, because the ID column is column 1.
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" + " type="+@"""" +"text"+@"""" +" ondblclick="+@"""" +"dblclick()" +@""""+
							@" id="+@""""+"text1"+@""""+"  "+
							@" name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
						GetFocus();
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="物料名称")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+
							@"  name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="物料规格")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;    FONT-SIZE: 9pt  ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+
							@"  name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="单位")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  BACKGROUND-COLOR: lightsteelblue;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" + 
							@" ondblclick="+@""""+"dblclick1()"+@"""" +"  "+
							@" type="+@"""" +"text"+@"""" +" name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="报价数量")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="报价单价")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@""""+"   name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="税率")
					{
						// The tax rate box starts with the current ViewState["fCess"], so
						// ViewState must hold that value before a row is added.
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" ondblclick="+@""""+"dblclick2()"+@"""" +"  "+@" "+"name="+@""""+"text{0}"+@""""+" value="+@""""+"{1}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString(),ViewState["fCess"].ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="产品配制")
					{
						// The configuration box is readOnly and has no double-click handler until
						// Update redraws it.
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid; BACKGROUND-COLOR: lightsteelblue;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" readOnly "+@" "+"name="+@""""+"text{0}"+@""""+" "+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="税额")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+" "+
							@"  "+"name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="折扣率")
					{
						// The discount box starts with the current ViewState["fAgio"].
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" onblur="+@""""+"Blur()"+@"""" +" name="+@""""+"text{0}"+@""""+"  value="+@""""+"{1}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString(),ViewState["fAgio"].ToString());
					}
					else if(dtSale.Columns[nColCount].Caption.ToString()=="定价")
					{
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;   FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +"  "+
							@" "+"disabled "+"   name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
					else
					{
						// The derived columns (amount, tax-inclusive price, tax, total and
						// discount amount) fall through to here and get plain inputs with the
						// Blur() mousedown handler.
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=
							@"<INPUT  style="+@""""+" BORDER-RIGHT: white 0pt solid; BORDER-TOP: white 0pt solid; BORDER-LEFT: white 0pt solid; BORDER-BOTTOM: white 0pt solid;  FONT-SIZE: 9pt ; WIDTH: 100%;"+@"""" +" type="+@"""" +"text"+@"""" +" onmousedown="+@"""" +"Blur()" +@""""+
							@" name="+@""""+"text{0}"+@""""+">";							
						DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text=string.Format(DataGridPro1.theDataGrid.Items[iRow-1].Cells[nColCount].Text,nColCount.ToString());
					}
				}
			}
		}

		/// <summary>
		/// 删除行
		/// </summary>
		private void DeleteRow()
		{
			// Needs a row chosen earlier through DataGridPro1_OnSelectionChanged; without one the
			// command does nothing.
			if(ViewState["strDataGridSelection"]==null)
			{
				return;
			}
			DataTable dtSale =(DataTable)ViewState["dtSale"];
			int iTempRow =(int)ViewState["strDataGridSelection"];
			// The stored index is used as it is; it refers to the table row that was selected in
			// an earlier request.
			dtSale.Rows.RemoveAt(iTempRow);
			int nIndex = 0;
			if(dtSale.Rows.Count!=0)
			{
				// Renumbers column 0 from 1 so the numbers stay contiguous: deleting the second of
				// rows 1, 2, 3 leaves 1, 2.
				for (int i=0;i<dtSale.Rows.Count; i++)
				{
					nIndex=nIndex + 1;
					dtSale.Rows[i][0]=nIndex;
				}
			}
			DataGridPro1.DataSource=dtSale;
			DataGridPro1.DataBind();
			ViewState.Add("dtSale",dtSale);
			ViewState.Remove("strDataGridSelection");
			// The editing row is redrawn only when the deleted row was not the last one. With 3
			// rows, deleting index 2 leaves 2 rows and skips Update, while deleting index 0 also
			// leaves 2 rows but calls it.
			if(dtSale.Rows.Count!=0 && iTempRow!=dtSale.Rows.Count)
			{
				Update();
			}
		}

		/// <summary>
		/// Runs on every request. It checks the login, builds the table on the first visit, then
		/// handles at most one command per postback and returns; it falls through to Update only
		/// when no command applied.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // If Session has no user id, the request is redirected to the login page and ended.
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			// Attached on every request, before any binding, so the header styling applies
			// whenever the grid is bound.
			this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1,285);
				// The column order here must equal arrItem in create_addbom_Init and the positions
				// the rest of the page relies on: 1 is the ID, 7 the quantity, 8 the unit price,
				// and so on.
				dtSale.Columns.Add(new DataColumn("行号",typeof(System.Int32)));
				dtSale.Columns.Add(new DataColumn("物料编号",typeof(System.String)));
				dtSale.Columns.Add(new DataColumn("物料名称",typeof(System.String)));
				dtSale.Columns.Add(new DataColumn("物料规格",typeof(System.String)));
				dtSale.Columns.Add(new DataColumn("单位",typeof(System.String)));
				dtSale.Columns.Add(new DataColumn("定价",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("折扣率",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("报价数量",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("报价单价",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("报价金额",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("税率",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("产品配制",typeof(System.String)));
				dtSale.Columns.Add(new DataColumn("含税单价",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("税额",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("价税合计",typeof(System.Single)));
				dtSale.Columns.Add(new DataColumn("折扣金额",typeof(System.Single)));
				// From here on the table lives in ViewState, and later requests read it back from
				// there.
				ViewState.Add("dtSale",dtSale);
				DataGridPro1.DataSource=dtSale;
				DataGridPro1.DataBind();
			}
			// A hidden field set to "true" asks for the item chooser. The startup script sets it
			// back to "false" so that the next postback does not reopen the chooser.
			if(Request.Form["hiddenTxt"]!=null && Request.Form["hiddenTxt"].ToString().Trim()=="true")
			{
				JSUtil.ExecuteStartup(this,"document.all.hiddenTxt.value=\"false\";");
				if(ViewState["BomID"]!=null)
				{
					// Only matrix materials have configurations to choose. The chooser receives
					// the product series through Session["strProduct"].
					if(InsProductByBomID(ViewState["BomID"].ToString())==true)
					{
						if(strProduct!=null)
						{
							Session.Add("strProduct",strProduct);
						}
						// Opens chooseitem.aspx as a 480 by 350 dialog. The last argument names
						// this page in the lower frame.
						JSUtil.OpenDialog(this, "chooseitem.aspx" , 480 , 350 ,"parent.frames[\"frame_below\"].create_addbom");															
					}
					else
					{
						JSUtil.Alert(this,"您输入的物料不是矩阵的！");
					}
				}
				// Returns before Update, so this request does not redraw the editing row.
				return;
			}
			// The selection handler is attached only on requests that get this far, which excludes
			// chooser requests.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// Command flags are read from Session and removed at once, so each is handled only
			// once. Only the first flag present is acted on.
			if(Session["AddRow"]!=null)//增加行
			{
				Session.Remove("AddRow");
				// The current tax and discount rates are copied from Session into ViewState as
				// floats before AddRow, which needs both to draw the new row.
				if(Session["fCess"]!=null)
				{
					ViewState.Add("fCess",(float) Session["fCess"]);
					Session.Remove("fCess");
				}
				if(Session["fAgio"]!=null)
				{
					ViewState.Add("fAgio",(float) Session["fAgio"]);
					Session.Remove("fAgio");
				}				
				// AddRow commits the editing row and draws a fresh one. The return skips Update,
				// which would otherwise redraw over it.
				AddRow();
				return;
			}
			else if(Session["SaveAdd"]!=null)
			{
				// Save command: commits the editing row if anything was typed into it, then passes
				// the whole table on through Session["dtSave"].
				Session.Remove("SaveAdd");
				DataTable dtSale =(DataTable) ViewState["dtSale"];
				if(dtSale.Rows.Count!=0)
				{
					// HasData looks only at the posted inputs of the editing row.
					if(HasData()==true)
					{
					    ViewState.Add("SaveRecord","yes");
						// Reset so that a failed AddRow can set it to -1 and block the submit
						// below.
						iFlag = 0;
						AddRow();
					}
					else if(dtSale.Rows.Count==1 && HasData()==false)
					{
						// A single empty row means there are no items yet, so nothing is saved.
						JSUtil.Alert(this,"请增加记录行！");
						return;
					}					

					// When several rows exist and the editing row is empty, AddRow is not called
					// and the earlier rows are submitted as they are.
					if(iFlag!=-1 && ViewState["dtSale"]!=null)
					{
						DataTable dt = (DataTable)ViewState["dtSale"];
						// The table is placed in Session["dtSave"] before JSUtil.SubmitForm is
						// called for the main frame's page.
						Session.Add("dtSave",dt);
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
					}
				}
				else
				{
					JSUtil.Alert(this,"请增加记录行！"); 
				}
				return;
			}
			else if(Session["DeleteRowAdd"]!=null)//删除行
			{
				// Delete command: acts only if a row was selected earlier.
				Session.Remove("DeleteRowAdd");
				if(ViewState["strDataGridSelection"]!=null)
				{
					DeleteRow();
				}
				return;
			}
			else if(Session["fCess"]!=null)
			{			
				// A tax rate returned from the tax dialog becomes the current rate, and
				// strChooseCess tells Update to show it instead of the posted box.
				float fTemp =(float) Session["fCess"];
				ViewState.Add("fCess",fTemp);
				ViewState.Add("strChooseCess","yes");
				Session.Remove("fCess");
			}
			if(IsPostBack)
			{
				// Every other postback just redraws the editing row from the posted form.
				Update();
			}
		}

		/// <summary>
		/// 改变字体颜色
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Colors the header text of columns 1, 7 and 8 (ID, quantity and unit price), the
			// fields AddRow requires. The header text is lowercased, and COLOR: blue is inserted
			// into any style attribute it contains; without one, only the case changes.
			if(e.Item.ItemType==ListItemType.Header)
			{
				e.Item.Cells[1].Text=e.Item.Cells[1].Text.ToLower().Replace("style=\"",@" style="+@""" " + @"COLOR: blue; " );	
				e.Item.Cells[7].Text=e.Item.Cells[7].Text.ToLower().Replace("style=\"",@" style="+@""" "+@"COLOR: blue; ");	
				e.Item.Cells[8].Text=e.Item.Cells[8].Text.ToLower().Replace("style=\"",@" style="+@""" "+@"COLOR: blue; ");	
			}
		}

		/// <summary>
		/// DataGrid选择行
		/// </summary>
		/// <param name="theDataGrid">DATAGRID名称</param>
		/// <param name="arr_bSelection">列数true:选择行</param>
		/// <param name="iMouseClickedRowIndex">选择行索引</param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// -1 means no row was clicked, and any earlier selection is left in place.
			int iRow= iMouseClickedRowIndex;
			if(iRow!=-1)
			{
				// Stored as an int for DeleteRow, which casts it back.
				ViewState.Add("strDataGridSelection",iRow);//记录其行
			}
		}

		/// <summary>
		/// 判断第一行是否有数据填入
		/// </summary>
		/// <returns></returns>
		private bool HasData()
		{
			// Returns true when any posted input from text1 to text15 holds non-blank text.
			bool b = false;
			DataTable dtSale =(DataTable) ViewState["dtSale"];
			// Starts at 1 because text0, the row number box, is disabled and never posted.
			for(int i=1;i<dtSale.Columns.Count;i++)
			{
				
				if(Request.Form[string.Format("text{0}",i.ToString())]!=null && Request.Form[string.Format("text{0}",i.ToString())].ToString().Trim()!="")
				{
					b=true;
				}
			}
			return b;
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises the Init event, so InitializeComponent must run first to attach
			// create_addbom_Init in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_addbom_Init);
		}
		#endregion

		/// <summary>
		/// Builds the grid's bound columns on every request, before view state is loaded. Each
		/// column's DataField equals its caption, so grid column i shows dtSale column i.
		/// </summary>
		private void create_addbom_Init(object sender, System.EventArgs e)
		{
			// Single selection, so OnSelectionChanged reports one clicked row for DeleteRow.
			DataGridPro1.bAllowMultiSelection = false;
			System.Web.UI.WebControls.BoundColumn bc;
			// This list must stay in the same order as the columns added in Page_Load.
			string[] arrItem ={"行号","物料编号","物料名称","物料规格","单位","定价","折扣率","报价数量","报价单价","报价金额","税率","产品配制","含税单价","税额","价税合计","折扣金额"};
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full ;//宽度
			for(int i=0;i<=arrItem.GetUpperBound(0);i++)
			{
				bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = arrItem[i];
				bc.DataField = arrItem[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);	
			}
		}
	}
}
