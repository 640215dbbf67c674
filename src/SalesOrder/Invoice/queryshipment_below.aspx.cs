/*
 * Shows shipment query results in a grid, filtered by values another request leaves in the
 * session. On every request the Init handler first lays out the 13-column product grid and binds
 * an empty schema to it. Page_Load then reads the Event query-string value, takes five filter
 * strings from Session["strMain"], and clears that entry so each set of filters is used once. Per
 * event it rebuilds the columns, binds an empty header table, and runs one of four SQL queries
 * whose aliased columns must match the grid's DataField names. It ends by sending a script that
 * sets a form action.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using brametra.CustomControl;
using brametra;

namespace brametra.SalesOrder.Invoice
{
	/// <summary>
	/// Page class whose grid layout depends on the Event query-string value.
	/// </summary>
	public class queryshipment_below : System.Web.UI.Page
	{
		/// <summary>
		/// Protected so ASP.NET can link it to the control of the same ID in the markup;
		/// theDataGrid is the inner grid whose columns and items this page edits.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.EventDealWith();
		}

		/// <summary>
		/// Event names are matched exactly and case-sensitively. An unknown name runs no query but
		/// still reaches the script call after the switch, while a missing session entry returns
		/// before it.
		/// </summary>
		private void EventDealWith()
		{
			// Without an Event value nothing is changed, so the grid keeps the empty product
			// layout bound during Init.
			if (Request.QueryString["Event"] != null)
			{
				// Holds the five session values in the order the matching ShowQueryResult method
				// takes them. Session["strMain"] must be a string array with at least five
				// elements or the cast or indexing throws.
				String[] strTemp = new String[5];
			    switch (Request.QueryString["Event"].ToString())
				{
					case "FirstQuery":
						// A refresh after the entry has been cleared stops here, leaving the grid
						// as the Init handler set it up.
						if (Session["strMain"] == null) return;
					    strTemp[0] = ((string[])Session["strMain"])[0];
						strTemp[1] = ((string[])Session["strMain"])[1];
						strTemp[2] = ((string[])Session["strMain"])[2];
						strTemp[3] = ((string[])Session["strMain"])[3];
						strTemp[4] = ((string[])Session["strMain"])[4];
						// Cleared before the query runs, so the filters are used once even if the
						// query fails.
						Session["strMain"] = null;
						// Columns are rebuilt and an empty table is bound before the query. If the
						// query finds no rows or throws, the grid still shows its headers rather
						// than the old layout.
						this.DataGridPro_OneInit();
                        this.DataGridPro_OneInitHead();
                        
						this.ShowQueryResult1(strTemp[0], strTemp[1], strTemp[2],strTemp[3], strTemp[4]);
						break;
					// SecondQuery, ThirdQuery and FourthQuery share one nine-column layout and
					// differ only in their WHERE clauses.
					case "SecondQuery":
						if (Session["strMain"] == null) return;
						strTemp[0] = ((string[])Session["strMain"])[0];
						strTemp[1] = ((string[])Session["strMain"])[1];
						strTemp[2] = ((string[])Session["strMain"])[2];
						strTemp[3] = ((string[])Session["strMain"])[3];
						strTemp[4] = ((string[])Session["strMain"])[4];
						Session["strMain"] = null;
						this.DataGridPro_AnotherInit();
						this.DataGridPro_AnotherInitHead();
						this.ShowQueryResult2(strTemp[0], strTemp[1], strTemp[2], strTemp[3], strTemp[4]);
						break;
					case "ThirdQuery":
						if (Session["strMain"] == null)return;
						strTemp[0] = ((string[])Session["strMain"])[0];
						strTemp[1] = ((string[])Session["strMain"])[1];
						strTemp[2] = ((string[])Session["strMain"])[2];
						strTemp[3] = ((string[])Session["strMain"])[3];
						strTemp[4] = ((string[])Session["strMain"])[4];
						Session["strMain"] = null;
						this.DataGridPro_AnotherInit();
						this.DataGridPro_AnotherInitHead();
						this.ShowQueryResult3(strTemp[0], strTemp[1], strTemp[2],strTemp[3],strTemp[4]);
						break;
					case "FourthQuery":
						if (Session["strMain"] == null) return;
						strTemp[0] = ((string[])Session["strMain"])[0];
						strTemp[1] = ((string[])Session["strMain"])[1];
						strTemp[2] = ((string[])Session["strMain"])[2];
						strTemp[3] = ((string[])Session["strMain"])[3];
						strTemp[4] = ((string[])Session["strMain"])[4];
						Session["strMain"] = null;
						this.DataGridPro_AnotherInit();
						this.DataGridPro_AnotherInitHead();
						this.ShowQueryResult4(strTemp[0], strTemp[1], strTemp[2],strTemp[3], strTemp[4]);
						break;
				}
				// Runs after any handled or unknown Event value, but not after the early returns
				// above.
				JSUtil.ExecuteBlock(this, "queryshipment_below.action=\"queryshipment_below.aspx\"");
			}
		}

		/// <summary>
		/// Doubles each single quote so a value stays inside its SQL string literal; for example
		/// O'Neil becomes O''Neil. Null stays null, and string.Format writes a null argument as an
		/// empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

        //按产品查询
        private void ShowQueryResult1(String strProductID, String strShipmentID, String strFormat, String strStatus1, String strStatus2)
        {
            // Row-level query joining the shipment main and sub tables with the customer table.
            // DISTINCT removes duplicate joined rows. Each alias here must match a DataField set
            // in DataGridPro_OneInit.
            String str="select distinct";
               str+="    销售订单_出货主表.出货单号 AS 单据编号,";
               str+="    销售订单_出货子表.行号 ,";
               // Builds the date as year-month-day from DATEPART parts without zero padding. A
               // single-digit month or day stays one character, so these strings do not sort like
               // dates.
               str+="    单据日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
               str+="+'-'+";
               str+="    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
               str+="+'-'+"; 
               str+="    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
               str+="    销售订单_出货主表.货币名称 ,";
               str+="    销售订单_出货主表.客户编号 ,";
               str+="    基础信息_客户档案.客户简称 ,";
               str+="    销售订单_出货子表.库存单位 AS 单位 ,";
               str+="    销售订单_出货子表.数量 ,";
               str+="    销售订单_出货子表.金额 ,";
               str+="    销售订单_出货子表.税额 ,";
               str+="    销售订单_出货子表.价税合计 ,";
               str+="    销售订单_出货子表.仓库编号 ,";
               str+="    销售订单_出货主表.状态  ";
               str+="    FROM   销售订单_出货主表,销售订单_出货子表, 基础信息_客户档案";
               str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
               str+="    ( 销售订单_出货子表.交易格式 = 销售订单_出货主表.交易格式 ) AND ";
               str+="    ( 销售订单_出货子表.出货单号 = 销售订单_出货主表.出货单号 ) AND ";
               str+="    ((销售订单_出货子表.批次编号 >= '' AND ";
               str+="     销售订单_出货子表.批次编号 <> '**********') OR  "; 
               str+="    (销售订单_出货子表.批次编号 = '**********')) AND   ";  
               str+="    (substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and	 ";  
			   // Product and trade format must match exactly. The shipment number acts only as a
			   // lower bound, so the given number and every later one in string order are
			   // returned.
			   str+=string.Format(" ( 销售订单_出货子表.物料编号 = '{0} ') AND " ,SqlText(strProductID));
               str+=string.Format(" ( 销售订单_出货主表.交易格式 ='{0} ') AND " ,SqlText(strFormat));
               str+=string.Format(" ( 销售订单_出货主表.出货单号 >=  '{0} ') AND " , SqlText(strShipmentID));  
			   // The two status values are ORed inside one parenthesized group, so a row may have
			   // either status.
			   str+=string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR " ,SqlText(strStatus1));
			   str+=string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND " ,SqlText(strStatus2));
			   // Limits rows to those created by the current user. Session["uid"] must be set, or
			   // ToString throws before any query runs.
			   str+=string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,SqlText(Session["uid"].ToString()));
               str+="    ORDER BY 销售订单_出货主表.出货单号,销售订单_出货主表.单据日期,销售订单_出货主表.客户编号";
			// Any exception from the query is swallowed, so Counter stays 0 and the method returns
			// with the empty-header grid left in place.
			DBZenberia theDB=new DBZenberia();
			int Counter=0;	
			try
			{  
				Counter= theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
			}
			catch
			{
			}
			// The int result is treated as a row count. Below 1, the table is not read and the
			// grid is not bound again.
			if(Counter<1)
			{
				return;
			}
			//显示查询数据表         
			DataTable DT;
			DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
			this.ShowDataGrid(DT);  	
        }
        //按业务员查询 单据明细
        private void ShowQueryResult2(String strDate, String strSalesID,  String strFormat, String strStatus1, String strStatus2)
        {
            // Header-level query over the main table joined to customer and employee records. Its
            // aliases must match the columns of DataGridPro_AnotherInit.
            String str="select distinct";
            str+="    单据日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
			str+="    销售订单_出货主表.出货单号 AS 单据编号,";
			str+="    销售订单_出货主表.客户编号 ,";
            str+="    基础信息_客户档案.客户简称 ,";
            str+="    销售订单_出货主表.业务员 AS 业务员编号,";
            str+="    基础信息_员工编号.员工姓名 AS 业务员姓名,  ";
            str+="    销售订单_出货主表.货币名称 ,";
            str+="    销售订单_出货主表.金额合计 ,";
            str+="    销售订单_出货主表.状态  ";
			str+="    FROM   销售订单_出货主表,基础信息_员工编号, 基础信息_客户档案";
			str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
			str+="     ( 销售订单_出货主表.业务员 = 基础信息_员工编号.员工编号) and   ";               
            str+="    (substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and	 ";  
            str+=string.Format(" ( 销售订单_出货主表.单据日期 = '{0} ') AND " , SqlText(strDate));             
            // Date must match exactly while the salesperson ID is a lower bound, so IDs at or
            // after the given one in string order are included.
            str+=string.Format(" ( 销售订单_出货主表.业务员 >= '{0} ') AND " , SqlText(strSalesID));
            str+=string.Format(" ( 销售订单_出货主表.交易格式= '{0} ') AND " ,SqlText(strFormat));
            str+=string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR " ,SqlText(strStatus1));
            str+=string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND " ,SqlText(strStatus2));
            str+=string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,SqlText(Session["uid"].ToString()));
            str+="    ORDER BY 销售订单_出货主表.单据日期,销售订单_出货主表.出货单号,销售订单_出货主表.业务员";
			DBZenberia theDB=new DBZenberia();
			int Counter=0;	
			try
			{  
				Counter= theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
			}
			catch
			{
			}
			// Same rule as the product query: no rows or a swallowed exception leaves the
			// header-only grid from DataGridPro_AnotherInitHead.
			if(Counter<1)
			{
				return;
			}
			//显示查询数据表         
			DataTable DT;
			DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
			this.ShowDataGrid(DT);  	
        }
        //按客户查询 单据明细
        private void ShowQueryResult3(String strDate, String strClientID, String strFormat, String strStatus1, String strStatus2)
        {
            // Same select list and joins as the salesperson query; only the WHERE filter on the
            // second parameter differs.
            String str="select distinct";
            str+="    单据日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
            str+="    销售订单_出货主表.出货单号 AS 单据编号,";
            str+="    销售订单_出货主表.客户编号 ,";
            str+="    基础信息_客户档案.客户简称 ,";
            str+="    销售订单_出货主表.业务员 AS 业务员编号,";
            str+="    基础信息_员工编号.员工姓名 AS 业务员姓名,  ";
            str+="    销售订单_出货主表.货币名称 ,";
            str+="    销售订单_出货主表.金额合计 ,";
            str+="    销售订单_出货主表.状态  ";
            str+="    FROM   销售订单_出货主表,基础信息_员工编号, 基础信息_客户档案";
            str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
            str+="     ( 销售订单_出货主表.业务员 = 基础信息_员工编号.员工编号) and   ";               
            str+="    (substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and	 ";  
            str+=string.Format(" ( 销售订单_出货主表.单据日期 = '{0} ') AND " , SqlText(strDate));             
            // Here the customer ID is the lower bound, with the date still matched exactly.
            str+=string.Format(" ( 销售订单_出货主表.客户编号 >= '{0} ') AND " , SqlText(strClientID));
            str+=string.Format(" ( 销售订单_出货主表.交易格式= '{0} ') AND " ,SqlText(strFormat));
            str+=string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR " ,SqlText(strStatus1));
            str+=string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND " ,SqlText(strStatus2));
            str+=string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,SqlText(Session["uid"].ToString()));
            str+="    ORDER BY 销售订单_出货主表.单据日期,销售订单_出货主表.出货单号,销售订单_出货主表.业务员";
            DBZenberia theDB=new DBZenberia();
            int Counter=0;	
            try
            {  
                Counter= theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
            }
            catch
            {
            }
            if(Counter<1)
            {
                return;
            }
            //显示查询数据表         
            DataTable DT;
            DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
            this.ShowDataGrid(DT);  	
        }
        //按日期查询 单据明细
        private void ShowQueryResult4(String strDate, String strClientID,  String strFormat, String strStatus1, String strStatus2)
        {
            // Same select list as the salesperson and customer queries, but the customer is fixed
            // and the date is the open-ended filter.
            String str="select distinct";
            str+="    单据日期=(CAST(DATEPART(yy, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(m, 销售订单_出货主表.单据日期 ) as varchar) ";
            str+="+'-'+";
            str+="    CAST(DATEPART(d, 销售订单_出货主表.单据日期 ) as varchar)),";
            str+="    销售订单_出货主表.出货单号 AS 单据编号,";
            str+="    销售订单_出货主表.客户编号 ,";
            str+="    基础信息_客户档案.客户简称 ,";
            str+="    销售订单_出货主表.业务员 AS 业务员编号,";
            str+="    基础信息_员工编号.员工姓名 AS 业务员姓名,  ";
            str+="    销售订单_出货主表.货币名称 ,";
            str+="    销售订单_出货主表.金额合计 ,";
            str+="    销售订单_出货主表.状态  ";
            str+="    FROM   销售订单_出货主表,基础信息_员工编号, 基础信息_客户档案";
            str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
            str+="     ( 销售订单_出货主表.业务员 = 基础信息_员工编号.员工编号) and   ";               
            str+="    (substring(销售订单_出货主表.销售类型,1,1) = 'O' ) and	 ";  
            str+=string.Format(" ( 销售订单_出货主表.单据日期 > = '{0} ') AND " , SqlText(strDate));             
            // The customer ID must match exactly here, unlike the customer query, where it is a
            // lower bound.
            str+=string.Format(" ( 销售订单_出货主表.客户编号 = '{0} ') AND " , SqlText(strClientID));
            str+=string.Format(" ( 销售订单_出货主表.交易格式= '{0} ') AND " ,SqlText(strFormat));
            str+=string.Format(" ( 销售订单_出货主表.状态 ='{0} '  OR " ,SqlText(strStatus1));
            str+=string.Format("  销售订单_出货主表.状态 = '{0} ' ) AND " ,SqlText(strStatus2));
            str+=string.Format(" ( 销售订单_出货主表.创建人 ='{0} ')  " ,SqlText(Session["uid"].ToString()));
            str+="    ORDER BY 销售订单_出货主表.单据日期,销售订单_出货主表.出货单号,销售订单_出货主表.业务员";
            DBZenberia theDB=new DBZenberia();
            int Counter=0;	
            try
            {  
                Counter= theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
            }
            catch
            {
            }
            if(Counter<1)
            {
                return;
            }
            //显示查询数据表         
            DataTable DT;
            DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
             this.ShowDataGrid(DT);  	
        }

        /// <summary>
        /// Binds the table and then sets every grid item to height 22; Unit.Parse reads a bare
        /// number as pixels.
        /// </summary>
        private void ShowDataGrid(DataTable DT)
        {
            DataGridPro1.DataSource = DT;
            DataGridPro1.DataBind();

            // Assumes the grid has one item per table row. With zero rows, as after the header
            // queries, the loop does nothing.
            for(int i=0;i<DT.Rows.Count;i++)
            {
                this.DataGridPro1.theDataGrid.Items[i].Height = Unit.Parse("22");
            }

        }
		/// <summary>
		/// Replaces all grid columns with 13 bound columns for the row-level product query and
		/// turns selection off.
		/// </summary>
		private void DataGridPro_OneInit()
		{
			this.DataGridPro1.theDataGrid.Columns.Clear();
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// Each name is both the header text and the DataField, so it must equal a column name
			// or alias in the bound table, or binding fails.
			String[] ColName = new String[13] ;
            ColName[0] = "单据编号";
			ColName[1] = "行号";
			ColName[2] = "单据日期";
			ColName[3] = "货币名称";
			ColName[4] = "客户编号";
			ColName[5] = "客户简称";
			ColName[6] = "单位";
			ColName[7] = "数量";
			ColName[8] = "金额";
			ColName[9] = "税额";
			ColName[10] = "价税合计";
			ColName[11] = "仓库编号";
			ColName[12] = "状态";
			// GetUpperBound(0) is 12 here, so the loop adds 13 columns in array order, which is
			// the order they appear on screen.
			for ( int i = 0 ; i <= ColName.GetUpperBound(0) ; i++ )
			{
				BoundColumn Col = new BoundColumn() ;
				Col.HeaderText = ColName[i];
				Col.DataField  = ColName[i];
				this.DataGridPro1.theDataGrid.Columns.Add(Col); 
			}
		}
		/// <summary>
		/// Nine-column layout shared by the salesperson, customer and date queries; names must
		/// match those queries' aliases.
		/// </summary>
		private void DataGridPro_AnotherInit()
		{
			this.DataGridPro1.theDataGrid.Columns.Clear();
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
            String[] ColName = new String[9] ;
			
            ColName[0] = "单据日期";
            ColName[1] = "单据编号";
            ColName[2] = "业务员编号";
            ColName[3] = "业务员姓名";
            ColName[4] = "客户编号";
            ColName[5] = "客户简称";
            ColName[6] = "货币名称";
            ColName[7] = "金额合计";
            ColName[8] = "状态";
			for ( int i = 0 ; i <= ColName.GetUpperBound(0) ; i++ )
			{
				BoundColumn Col = new BoundColumn() ;
				Col.HeaderText = ColName[i];
				Col.DataField  = ColName[i];
				this.DataGridPro1.theDataGrid.Columns.Add(Col); 
			}
		}
        /// <summary>
        /// TOP 0 returns the column schema and no rows, so binding gives a grid that shows only its
        /// headers.
        /// </summary>
        private void DataGridPro_OneInitHead()
        {
            String str="select top 0";
            str+="    销售订单_出货主表.出货单号 AS 单据编号,";
            str+="    销售订单_出货子表.行号 ,";
            str+="    销售订单_出货主表.单据日期 ,";
            str+="    销售订单_出货主表.货币名称 ,";
            str+="    销售订单_出货主表.客户编号 ,";
            str+="    基础信息_客户档案.客户简称 ,";
            str+="    销售订单_出货子表.库存单位 AS 单位 ,";
            str+="    销售订单_出货子表.数量 ,";
            str+="    销售订单_出货子表.金额 ,";
            str+="    销售订单_出货子表.税额 ,";
            str+="    销售订单_出货子表.价税合计 ,";
            str+="    销售订单_出货子表.仓库编号 ,";
            str+="    销售订单_出货子表.状态  ";
            str+="    FROM   销售订单_出货主表,销售订单_出货子表, 基础信息_客户档案,基础信息_员工编号";
            str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
            str+="     ( 销售订单_出货主表.业务员 = 基础信息_员工编号.员工编号)   ";  
         
            DBZenberia theDB=new DBZenberia();
            try
            {  
                theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
            }
            catch
            {}
         
            DataTable DT;
            DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
            this.ShowDataGrid(DT);  
        }
        /// <summary>
        /// Header-only bind for the nine-column layout; its select list and aliases match those of
        /// the three header-level queries.
        /// </summary>
        private void DataGridPro_AnotherInitHead()
        {
            String str="select top 0";
            str+="    销售订单_出货主表.单据日期 ,";
            str+="    销售订单_出货主表.出货单号 AS 单据编号,";
            str+="    销售订单_出货主表.客户编号 ,";
            str+="    基础信息_客户档案.客户简称 ,";
            str+="    销售订单_出货主表.业务员 AS 业务员编号,";
            str+="    基础信息_员工编号.员工姓名 AS 业务员姓名,  ";
            str+="    销售订单_出货主表.货币名称 ,";
            str+="    销售订单_出货主表.金额合计 ,";
            str+="    销售订单_出货主表.状态  ";
            str+="    FROM   销售订单_出货主表,基础信息_员工编号, 基础信息_客户档案";
            str+="    WHERE ( 销售订单_出货主表.客户编号 = 基础信息_客户档案.客户编号 ) AND  "; 
            str+="     ( 销售订单_出货主表.业务员 = 基础信息_员工编号.员工编号)   ";  
            DBZenberia theDB=new DBZenberia();
            try
            {  
                theDB.ExecuteSelectCommand(str,"销售订单_出货主表");
            }
            catch
            {}
         
            DataTable DT;
            DT=theDB.theDataSet.Tables["销售订单_出货主表"];
            
            this.ShowDataGrid(DT);  
        }

		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init. Otherwise
		/// queryshipment_below_Init would not be attached in time and would miss this request.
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
            this.Init += new System.EventHandler(this.queryshipment_below_Init);
		}

        /// <summary>
        /// Runs on every request before Page_Load, so a request with no Event value, or with
        /// already-used session filters, still shows the empty product-layout grid.
        /// </summary>
        private void queryshipment_below_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro_OneInit();
            this.DataGridPro_OneInitHead();
        }

	}
}
