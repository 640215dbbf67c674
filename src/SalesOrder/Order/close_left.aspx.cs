/*
 * Lists the open sales order headers in the left frame and coordinates the other frames through
 * Session. Clicking an order puts its ID in Session for the main and below frames, posts the top
 * frame and reloads both. The full list stays in ViewState["tblShowBom"] as the source for the
 * search and filter views. Each request handles at most one Session flag, checked in the order
 * strFilter, Close, CloseSaleOrder, then Event. Closing an order updates the header and its lines
 * in one transaction, reloads the list and points the other frames at the first remaining order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Configuration;
using System.Data.SqlClient; 
using CrystalDecisions;
using CrystalDecisions.Shared;



namespace brametra.SalesOrder.Order
{
	/// <summary>
	///		Summary description for close_left.
	/// </summary>
	public class close_left : System.Web.UI.Page
	{


		#region Declare section

		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// The one connection shared by every query here; GetIDByName runs inside ShowAll's row
        /// loop, which is why ShowAll closes it before that loop.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region 自定义方法

        //根据币种名称获取ID
        private string GetIDByName(string strName)
        {
            // Returns the first matching currency symbol, trimmed, or null when no currency has
            // that name.
            string strID=null;

            //创建命令对象
            SqlCommand cmd=new SqlCommand();
            cmd.Connection =  sqlConnection1;

            
            sqlConnection1.Close();
            sqlConnection1.Open();
            cmd.CommandText="select  货币符号   from  基础信息_货币种类  where   货币名称=@CurrencyName";
            cmd.Parameters.Add(new SqlParameter("@CurrencyName", strName));
            SqlDataReader sdr=cmd.ExecuteReader();
                        
            if(sdr.Read())
            {
                strID=sdr[0].ToString().Trim();	
            }
            sdr.Close();
            sqlConnection1.Close();

            return  strID;
        }
		private void ShowAll()
		{

			DataSet dst=new DataSet();
			DataTable dtTmp;

			SqlDataAdapter sda=new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            sda.SelectCommand = cmd;

            cmd.Connection =  sqlConnection1;
            // No Close precedes this Open, so the connection must be closed on entry; the other
            // methods close it before returning normally.
            sqlConnection1.Open();
			

			string[] arrSelectField=new string[3];
            arrSelectField[0]="销售订单号";
            // DATENAME(mm, …) gives the month's name, so the date reads year-monthname-day and
            // comes back as text rather than a date.
            arrSelectField[1]="DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期";
            arrSelectField[2]="货币名称";
			cmd.CommandText="select "+arrSelectField[0];

			//构造SELECT语句
			for (int j = 1; j <= arrSelectField.GetUpperBound(0); j++)
			{
				cmd.CommandText = cmd.CommandText + "," + arrSelectField[j];
			}

			// SQL Server pads strings when comparing with =, so the trailing space in 'OP ' still
			// matches a status of OP.
			cmd.CommandText += "  FROM  销售订单_订单主表   where  销售订单_订单主表.状态='OP '";
			sda.Fill(dst);
			dtTmp=dst.Tables[0];
			sqlConnection1.Close();

			// The status column is added after the query, so each listed order shows OP.已审核.
			DataColumn dcStyle=new DataColumn("状态",(typeof(string)));
			dtTmp.Columns.Add(dcStyle);
			
			for(int i=0;i<dtTmp.Rows.Count;i++)
			{
                dtTmp.Rows[i]["状态"] = "OP.已审核";

                // A currency name N with symbol S becomes N.S; when GetIDByName finds no symbol it
                // returns null and the text becomes "N." with nothing after the dot. Empty names
                // are left unchanged.
                if (dtTmp.Rows[i]["货币名称"].ToString().Trim() != "")
                {
                    dtTmp.Rows[i]["货币名称"] = dtTmp.Rows[i]["货币名称"].ToString().Trim() + "." + GetIDByName(dtTmp.Rows[i]["货币名称"].ToString().Trim());
                }
                
			}
            
            // Saved before binding; the search and filter views are built from this full list, and
            // later branches read its first row to pick the next order.
            ViewState.Add("tblShowBom",dtTmp);

            DataGridPro1.DataSource = dtTmp;
            DataGridPro1.DataBind();
			return;



		}

        /***搜索结果放在tblShowBom中***/
        private void ShowSearchResult()
        {

            if (ViewState["tblShowBom"] == null)
            {
                return;
            }

            
            // Works on a copy, so rows removed by the search stay in the stored full list.
            DataTable dtTmp = ((DataTable)ViewState["tblShowBom"]).Copy();
            string strValue=null;
			bool bFound=false;



            if (Session["EventArg"] != null)
            {
                strValue = Session["EventArg"].ToString();
                Session.Remove("EventArg");
            }
            
            for (int i = 0; i < dtTmp.Rows.Count; i++)
            {
                bFound=false;
                for (int j = 0; j < dtTmp.Columns.Count; j++)
                {
                    // A row stays if any column's text contains the search text as a substring.
                    if (dtTmp.Rows[i][j].ToString().IndexOf(strValue)!=-1)
                    {
                        //找到值
						bFound=true;
						break;
                    }                    
                }

				if(!bFound)
				{
				  //删除行并调整行数指针和循环控制变量
                    dtTmp.Rows.RemoveAt(i);
                    // Stepping back keeps the row that slides into slot i from being skipped. If
                    // row 1 of rows a, b, c fails, c moves to index 1, i drops to 0, and the
                    // loop's i++ checks index 1 again.
                    i--;
				}

            }

            //重新绑定
            DataGridPro1.DataSource = dtTmp;
            DataGridPro1.DataBind();

        }

        private void ShowFilterResult()
        {
            // 用DataTable的Select方法筛选结果

            if (ViewState["tblShowBom"] == null || Session["EventArg"] == null)
            {
                return;
            }


            DataTable dtTmp = (DataTable)ViewState["tblShowBom"];

            // EventArg must be a DataTable.Select expression naming columns of the stored list,
            // such as close_filter_frame builds.
            DataRow[] drs = dtTmp.Select(Session["EventArg"].ToString());


            //复制表结构
            DataTable dt = new DataTable();
            // The copy has the same column names and types, and each value is written through
            // ToString.
            for (int i = 0; i < dtTmp.Columns.Count; i++)
            {
                dt.Columns.Add(new DataColumn(dtTmp.Columns[i].ColumnName, dtTmp.Columns[i].DataType));

            }
            // 把查询结果添加到复制的表中
            for (int i = 0; i <= drs.GetUpperBound(0); i++)
            {
                DataRow dr = dt.NewRow();
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    dr[j] = drs[i][j].ToString();
                }
                dt.Rows.Add(dr);
            }


            //重新绑定
            DataGridPro1.DataSource = dt;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// Closes the header first, then all its lines, on one command in one transaction; if the
        /// line update fails, the header update is rolled back.
        /// </summary>
        int CloseSaleOrder(string strSaleOrderID)
        {
            //更新数据
            SqlCommand cmd = new SqlCommand();
            cmd.Connection =  sqlConnection1;
            string strDate=System.DateTime.Today.ToShortDateString();
            
            string strValue = " 状态='CL' ";
            strValue += ", 修改日期= @ModifyDate";
            strValue+=", 修改人= @ModifyUser";
            

            sqlConnection1.Close();
            sqlConnection1.Open();
            SqlTransaction tran = sqlConnection1.BeginTransaction();
            cmd.Transaction = tran;
            cmd.CommandText = string.Format(" update   销售订单_订单主表    set  {0}     where  销售订单号=@SaleOrderID", strValue);
            cmd.Parameters.Add(new SqlParameter("@ModifyDate", strDate));
            cmd.Parameters.Add(new SqlParameter("@ModifyUser", Session["uid"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));


            try
            {
                cmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,0X113,null, "销售订单关闭成功！");
                
            }
            catch(Exception exc)
            {
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exc.Message);            
                tran.Rollback();
                sqlConnection1.Close();
                return -1;

            }
            // Reuses the same command and its three parameters, changing only the text, so the
            // update now covers every line of the order.
            cmd.CommandText = string.Format("update  销售订单_订单子表   set  {0}  where  销售订单号=@SaleOrderID", strValue);
            
            try
            {
                cmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,0X113,null, "销售订单记录项关闭成功！");
                
            }
            catch(Exception exc)
            {
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exc.Message);            
                tran.Rollback();
                sqlConnection1.Close();
                return -1;

            }
            // Commit is reached only when both updates succeeded; the method then returns 0,
            // against -1 on either failure.
            tran.Commit();
            sqlConnection1.Close();
            return 0;
        }

        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
			
			
            int iIndex = iMouseClickedRowIndex;
            // -1 means no row was clicked.
            if(iIndex==-1)
            {
                return;
            }

            // Cells[0] holds the order number because close_left_Init adds it as the first bound
            // column.
            string strSaleOrderID=((TableRow)DataGridPro1.theDataGrid.Items[iIndex]).Cells[0].Text.ToString().Trim();
            
            Session.Add("strSelectMain",strSaleOrderID);
            // strSelectBelow is read once by close_below's Page_Load; strSelectMain and
            // strEnableButton are left for the other frames.
            Session.Add("strSelectBelow",strSaleOrderID);
			
            Session.Add("strEnableButton","yes");


            // Kept in ViewState so a later CloseSaleOrder request on this frame knows which order
            // to close.
            ViewState.Add("strSelection",strSaleOrderID);

            JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].close_top");
            // Reloading the main and below frames makes them read the Session values set above.
            JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"close_main.aspx\"");
		    JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"close_below.aspx\"");
			
			
        }

		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			if(!IsPostBack)
			{
				// The list is loaded only on the first request, with four widths for the four
				// bound columns; postbacks rely on the grid's state and ViewState.
				DataGridPro1.szColumnsWidth="70,70,70,60";

				ShowAll();
			}


            //注册DataGrid1的单元格选择事件处理方法
            DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Only one branch runs per request, since each returns. This one hands the full list
			// to the top frame as Session["tblShowFilter"].
			if(Session["strFilter"]!=null)
			{
				Session.Remove("strFilter");
				
				//把显示的表传到详细表和工具栏
                if (ViewState["tblShowBom"] != null)
                {
                    DataTable dt = (DataTable)ViewState["tblShowBom"];
                    Session.Add("tblShowFilter", dt);
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].close_top");

                }
			    
				
				return;
			}
			//关闭销售订单
			if(Session["Close"]!=null)
			{
				// close_below sets Close after the last open line of an order was closed. The list
				// is reloaded, and the first remaining order, if any, is shown in the main and
				// below frames.
				Session.Remove("Close");
				ShowAll();
			
                if (ViewState["tblShowBom"] != null)
                {
                    DataTable dtTmp = (DataTable)ViewState["tblShowBom"];
                    if (dtTmp.Rows.Count != 0)
                    {
                        Session.Add("strSelectMain",dtTmp.Rows[0][0].ToString());
                        Session.Add("strSelectBelow",dtTmp.Rows[0][0].ToString());
                        
                        JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"close_main.aspx\"");
		                JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"close_below.aspx\"");


                    }

                }
			    
				return;

			}
			
			//关闭
			if(Session["CloseSaleOrder"]!=null)
			{
				Session.Remove("CloseSaleOrder");
				// Closes the order picked by the last row click; with no stored selection only the
				// flag is removed.
				if(ViewState["strSelection"]!=null)
				{
					if(CloseSaleOrder(ViewState["strSelection"].ToString())!=-1)
					{
                        ViewState.Remove("strSelection");


						ShowAll();

						Session.Add("CloseSuccess","yes");

						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].close_top");

						if(ViewState["tblShowBom"]!=null)
                        {
						  DataTable dtTmp=(DataTable)ViewState["tblShowBom"];
						  // After the close, the first remaining order becomes the one shown in
						  // the other frames; with an empty list they are left as they are.
						  if(dtTmp!=null && dtTmp.Rows.Count!=0)
						  {
							
                              Session.Add("strSelectMain",dtTmp.Rows[0][0].ToString());
                              Session.Add("strSelectBelow",dtTmp.Rows[0][0].ToString());
                        
                              JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_main\"].location=\"close_main.aspx\"");
		                     JSUtil.ExecuteStartup(this, " this.parent.document.frames[\"frame_below\"].location=\"close_below.aspx\"");

						  }
                        }


					}
				}
				
				return;



			}
			
			
			//按用户选领域不同，激发不同的事件
            if (Session["Event"] != null)
            {
                // Handled events clear Session["Event"] so they run once; an unknown value is left
                // in place.
                switch (Session["Event"].ToString())
                {
                    case "ShowAll":

                        ShowAll();

                        Session["Event"] = null;
                        break;
                    case "Search":

                        ShowSearchResult();

                        Session["Event"] = null;
                        break;
                    case "Filter":
                        
                        ShowFilterResult();

                        Session["Event"] = null;
                        break;

					default:
                        //没有此值
                        break;
                }
            }


		}


        

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
            this.ID = "close_left";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.close_left_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every Init, rebuilding the four bound columns. Their DataField names match
		/// ShowAll's result, including the 状态 column that ShowAll adds after the query.
		/// </summary>
		private void close_left_Init(object sender, System.EventArgs e)
		{
			BoundColumn bc;
			//定义并赋值
			string[] strFieldArray=new string[4];
            strFieldArray[0]="销售订单号";
            strFieldArray[1]="单据日期";
            strFieldArray[2]="货币名称";
            strFieldArray[3]="状态";
			
			//初始化属性
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			

			//加入列
			for(int iArr=0;iArr<=strFieldArray.GetUpperBound(0);iArr++)
			{
				bc = new BoundColumn();
				bc.HeaderText = strFieldArray[iArr];
				bc.DataField = strFieldArray[iArr];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}

		}
	}
}
