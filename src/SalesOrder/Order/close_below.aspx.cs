/*
 * Shows the still-open lines of one sales order in a grid and closes them one at a time. The order
 * ID arrives once in Session["strSelectBelow"] and is moved into ViewState, so later postbacks of
 * this frame still know it; it then drives ShowAll. Clicking a row keeps its material number in
 * ViewState and posts the top frame. A later request carrying Session["CloseSaleOrderRow"] closes
 * that line and reloads the grid. Once no open lines remain, it also closes the order header and
 * posts the left frame so that frame reloads its list. The database steps all open and close the
 * one page-level connection.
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
	///		Summary description for close_below.
	/// </summary>
	public class close_below : System.Web.UI.Page
	{

		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection per page instance, shared by ShowAll, CloseSaleOrderRow and
        /// CloseSaleOrder; each closes it before opening, so a connection left open does not make
        /// Open throw.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			DataSet dst=new DataSet();
            DataTable dtOrder;

            SqlDataAdapter sda=new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            sda.SelectCommand = cmd;

            cmd.Connection =  sqlConnection1;
            sqlConnection1.Close();
            sqlConnection1.Open();

            // The aliases here must equal the DataField names set in close_below_Init (销售订单数量,
            // 出货量, 退货量), since bound columns find result columns by name.
            string[] arrSelectField=new string[8];
            arrSelectField[0]="行号";
            //因表1和表2都有以下字段名，所以必须在前面加限制
            arrSelectField[1]=" 销售订单_订单子表.物料编号";
            arrSelectField[2]="物料名称";
            arrSelectField[3]="物料规格";
            arrSelectField[4]=" 数量  as  销售订单数量";
            arrSelectField[5]="库存数量  as  出货量";
            arrSelectField[6]="退货数量  as  退货量";
            arrSelectField[7]="状态";
            
            cmd.CommandText="select "+arrSelectField[0];

            //构造SELECT语句
            for (int j = 1; j <= arrSelectField.GetUpperBound(0); j++)
            {
                cmd.CommandText = cmd.CommandText + "," + arrSelectField[j];
            }
            
            cmd.CommandText += " FROM  销售订单_订单子表 INNER JOIN  物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号 "+
                               "  where    销售订单号=@SaleOrderID  and  状态='OP' ";
            // The order ID comes from ViewState, so ShowAll may only run after Page_Load has
            // copied Session["strSelectBelow"] into it; otherwise ToString is called on null and
            // throws.
            cmd.Parameters.Add(new SqlParameter("@SaleOrderID", ViewState["strSelectBelow"].ToString()));
            
            sda.Fill(dst);
            dtOrder=dst.Tables[0];
            sqlConnection1.Close();

            int i;
            // The query already limits rows to 状态='OP', so each row gets the display text OP.未审核.
            for(i=0;i<dtOrder.Rows.Count;i++)
            {
                if(dtOrder.Rows[i]["状态"].ToString().Trim()=="OP")
                {
                    dtOrder.Rows[i]["状态"]="OP.未审核";
                }
            }

            DataGridPro1.DataSource = dtOrder;
            DataGridPro1.DataBind();
            
            // The bound table is kept in ViewState so Page_Load can check, after a line is closed,
            // whether any open line is left.
            ViewState.Add("dtOrder",dtOrder);
    
            
		}



        /// <summary>
        /// Sets 'CL' on every line of the given order that has the given material number, stamping
        /// today's short date text and the session user. Returns 0 on success, or -1 after showing
        /// the database error in an alert; the caller goes on only when the result is not -1.
        /// </summary>
        int CloseSaleOrderRow(string strBomID,
                              string strSaleOrderID)
        {
            //更新数据
            //“关闭”，物料记录自动成为“关闭”

            SqlCommand cmd = new SqlCommand();
            cmd.Connection =  sqlConnection1;
            

            string strDate=System.DateTime.Today.ToShortDateString();
      
            string strValue = " 状态='CL' ";
            strValue += ", 修改日期= @ModifyDate";
            strValue+=", 修改人= @ModifyUser";

            sqlConnection1.Close();
            sqlConnection1.Open();


		   
            cmd.CommandText = string.Format("update  销售订单_订单子表   set  {0}   where  销售订单号=@SaleOrderID and  物料编号=@BomID",
                                          strValue);
            cmd.Parameters.Add(new SqlParameter("@ModifyDate", strDate));
            cmd.Parameters.Add(new SqlParameter("@ModifyUser", Session["uid"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));
            cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
            
            try
            {
                cmd.ExecuteNonQuery();
                // The log entry is written only after the update ran without an exception.
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,0X113,null, "销售订单记录项关闭成功！");
                
            }
            catch(Exception exc)
            {
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exc.Message);            
                sqlConnection1.Close();
                return -1;

            }

            sqlConnection1.Close();
            return 0;
        }


        /// <summary>
        /// Closes only the order header row, with the same stamping and the same 0/-1 result as
        /// CloseSaleOrderRow; Page_Load calls it once no open lines remain.
        /// </summary>
        int CloseSaleOrder(string strSaleOrderID)
        {
            //更新数据，关闭销售订单

            SqlCommand cmd = new SqlCommand();
            cmd.Connection =  sqlConnection1;
            

            string strDate=System.DateTime.Today.ToShortDateString();
      
            string strValue = " 状态='CL' ";
            strValue += ", 修改日期= @ModifyDate";
            strValue+=", 修改人= @ModifyUser";

            sqlConnection1.Close();
            sqlConnection1.Open();

		    
            //关闭销售订单主表
            cmd.CommandText = string.Format("update  销售订单_订单主表   set {0}  where  销售订单号=@SaleOrderID",
                                             strValue);
            cmd.Parameters.Add(new SqlParameter("@ModifyDate", strDate));
            cmd.Parameters.Add(new SqlParameter("@ModifyUser", Session["uid"].ToString()));
            cmd.Parameters.Add(new SqlParameter("@SaleOrderID", strSaleOrderID));
            
            try
            {
                cmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,0X113,null, " 销售订单关闭成功！");
                
            }
            catch(Exception exc)
            {
                JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exc.Message);            
                sqlConnection1.Close();
                return -1;

            }

            sqlConnection1.Close();
            return 0;

        }



        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
		
            int iIndex = iMouseClickedRowIndex;
            string strTmp=null;
            // A row index of -1 means no row was clicked, so nothing is stored or posted.
            if(iIndex!=-1)
            {
                // Cells[1] is the material-number column because close_below_Init adds bound
                // columns in strFieldArray order; DataGrid items are table rows, so the cast gives
                // access to their cells.
                strTmp = ((TableRow)DataGridPro1.theDataGrid.Items[iIndex]).Cells[1].Text.ToString().Trim();
                ViewState.Add("strDataGridSelection",strTmp);

                // The flag and the form post tell the top frame that a line is selected.
                Session.Add("strSelectRow","yes");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].close_top");
               
            }

        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
			//注册DataGrid1的单元格选择事件处理方法
            DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            // The order ID in Session is used once: it is moved to ViewState and removed, so a
            // plain postback of this frame does not rebind from it again.
            if(Session["strSelectBelow"]!=null)
            {
                ViewState.Add("strSelectBelow",Session["strSelectBelow"].ToString());
                Session.Remove("strSelectBelow");

                //单元格宽度
                DataGridPro1.szColumnsWidth = "80,150,150,150,80,80,80,80";

                //绑定或排序
                ShowAll();
            }

            //关闭记录项
            if(Session["CloseSaleOrderRow"]!=null)
            {
                // The flag is removed first, so the close request is handled once even if the
                // later steps fail.
                Session.Remove("CloseSaleOrderRow");

                //更新数据
                if(ViewState["strDataGridSelection"]!=null && ViewState["strSelectBelow"]!=null)
                {
                    // Passes the stored material number and the trimmed order ID; on -1 the grid
                    // and the selection are left as they were.
                    if(CloseSaleOrderRow(ViewState["strDataGridSelection"].ToString(), ViewState["strSelectBelow"].ToString().Trim())!=-1)
                    {
                        
                        //重置选择指针
                        ViewState.Remove("strDataGridSelection");

                        //重新显示
                        ShowAll();
                        // ShowAll has just replaced dtOrder with the remaining open lines. Zero
                        // rows means the whole order is now closed, so the header is closed and
                        // Session["Close"] asks close_left to reload its list.
                        if(ViewState["dtOrder"] !=null)
                        {
                            //关闭销售订单
                            DataTable dt=(DataTable)ViewState["dtOrder"];
                            if(dt.Rows.Count==0)
                            {
                                CloseSaleOrder(ViewState["strSelectBelow"].ToString().Trim());
                                Session.Add("Close","yes");
                                JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].close_left");
                            }
                        }
                        // The top frame is told of the line close whether or not the header was
                        // also closed.
                        Session.Add("CloseRowSuccess","yes");
                        JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].close_top");
                    }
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.close_below_Init);

		}

		/// <summary>
		/// Runs on every Init, so the eight bound columns are rebuilt on each request; their
		/// DataField names must match the column names produced by ShowAll's query.
		/// </summary>
		private void close_below_Init(object sender, System.EventArgs e)
		{
			BoundColumn bc;
		
			string[] strFieldArray=new string[8];
            strFieldArray[0]="行号";
            strFieldArray[1]="物料编号";
            strFieldArray[2]="物料名称";
            strFieldArray[3]="物料规格";
            strFieldArray[4]="销售订单数量";
            strFieldArray[5]="出货量";
            strFieldArray[6]="退货量";
            strFieldArray[7]="状态";

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;

			
			for(int iArr=0;iArr<=strFieldArray.GetUpperBound(0);iArr++)
			{
				bc = new BoundColumn();
				bc.HeaderText = strFieldArray[iArr];
				bc.DataField = strFieldArray[iArr];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}



		}
		#endregion
	}
}
