/*
 * Shows the sales orders whose status is 'NA ' in a one-row-select grid and uses session keys and
 * injected script to drive the sibling frames of a frameset. Clicking a row stores its order
 * number in session and view state, submits the top frame's form and reloads the main and below
 * frames. Page_Load also handles one-shot session flags set elsewhere: delete, jump to an order,
 * and remark. Each flag is removed once it is handled. Grid columns are built in Init, before
 * ShowAll binds data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI;



namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// create_left 的摘要说明。
	/// </summary>
	public class create_left : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and DeleteSaleOrder, which each open and close it within one call.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);



		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		



		private void ShowAll()
		{
			// DATENAME turns the date into text as year-monthname-day. The alias keeps the column
			// name equal to the grid's DataField.
			string[] strFields={"销售订单号",
								   "DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期"
							   };
			
			//定义DataSet,DataTable,SqlDataAdapter和SqlCommand
			DataSet ds=new DataSet();
			DataTable dt;
			SqlDataAdapter sqda=new SqlDataAdapter();
			SqlCommand cmd=new SqlCommand();

			sqda.SelectCommand=cmd;
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();

			// Joins the fields with commas. With two entries the loop runs once (i=1), giving
			// "select f0,f1".
			cmd.CommandText="select " + strFields[0];
			for( int i=1;i<=strFields.GetUpperBound(0);i++)
				cmd.CommandText = cmd.CommandText + "," + strFields[i];
			cmd.CommandText += "  FROM  销售订单_订单主表   where  销售订单_订单主表.状态='NA '";
			
			sqda.Fill(ds);
			dt=ds.Tables[0];
			sqlConnection1.Close();

			// Added after the fill, so it is column index 2. Every row gets the same label because
			// the query only returns status 'NA '.
			dt.Columns.Add(new DataColumn("状态", typeof(string)));		
		    
			for(int row=0;row<dt.Rows.Count;row++)
			{
				dt.Rows[row][2]="NA.未审核"; 
			}


			// An empty result does not overwrite dtShow, so an earlier table stays in view state.
			if(dt!=null && dt.Rows.Count!=0)
			{
				this.ViewState.Add("dtShow",dt);
			}

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

	
		
		
		/// <summary>
		/// Removes line items before the header. Both deletes run in one transaction, so if the second
		/// fails the line items are kept. Returns -1 on error, otherwise 0.
		/// </summary>
		private int DeleteSaleOrder(string strSaleOrderID)
		{
			
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.Parameters.Add(new SqlParameter("@SaleOrderID",strSaleOrderID));
			// Closing first keeps Open from throwing when the connection is already open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			SqlTransaction trans=sqlConnection1.BeginTransaction();
			cmd.Transaction=trans;

			//先删除销售订单_订单子表
			cmd.CommandText="delete  销售订单_订单子表  where  销售订单号=@SaleOrderID";
			try
			{
				cmd.ExecuteNonQuery();
                // The log call is inside the try, so if it throws, the delete is rolled back too.
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 272, null, "销售订单记录项删除成功！");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				trans.Rollback();
				sqlConnection1.Close();
				return -1;
			}

			//再删除销售订单_订单主表
			cmd.CommandText="delete  销售订单_订单主表  where  销售订单号=@SaleOrderID";
			try
			{
				cmd.ExecuteNonQuery();
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 272, null, "销售订单删除成功！");
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e.Message);
				trans.Rollback();
				sqlConnection1.Close();
				return -1;
			}

			trans.Commit();
			sqlConnection1.Close();
			return 0;
		}
		
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,
			bool[] arr_bSelection,
			int iMouseClickedRowIndex)
		{
			// -1 means no row was clicked, so the stored selection stays as it was.
			int iSelection=iMouseClickedRowIndex;
			if(iSelection==-1)
				return;

			// Cell 0 is the order-number column, as created in create_left_Init.
			string strSaleOrderID=((TableRow)DataGridPro1.theDataGrid.Items[iSelection]).Cells[0].Text.ToString().Trim(); 

			// Session carries the id to the pages loaded into the other frames. View state lets
			// later postbacks of this page (delete, remark) know the selection.
			Session.Add("strSelectMain",strSaleOrderID);
			Session.Add("strSelectBelow",strSaleOrderID);
			Session.Add("EnableButton","yes");
			this.ViewState.Add("strSelection",strSaleOrderID);

			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top"); 
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\""); 
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\""); 
		}

	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Redirect
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			
			// Re-attached on every request because event subscriptions are not kept across
			// postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			// Data is fetched only on the first load. Postbacks rely on the grid's own state
			// unless a branch below calls ShowAll.
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="70,70,60";
				ShowAll();
			}



			if(Session["Event_Delete"]!=null)//删除销售订单
			{
				// Removed before deleting, so a failed delete is not retried on the next load.
				Session.Remove("Event_Delete");

				if(this.ViewState["strSelection"]!=null)
				{
					// With no selection in view state, the flag is consumed and nothing is
					// deleted.
					if(DeleteSaleOrder(this.ViewState["strSelection"].ToString())!=-1)
					{
						this.ViewState.Remove("strSelection");
						ShowAll();
						Session.Add("DelSuccess","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");

						if(this.ViewState["dtShow"]!=null)
						{
							DataTable dtShow=(DataTable)this.ViewState["dtShow"];

							if(dtShow!=null && dtShow.Rows.Count!=0)
							{
								// Row 0, column 0 is the first listed order number. It becomes the
								// new selection for the main and below frames.
								Session.Add("strSelectMain",dtShow.Rows[0][0].ToString());
								Session.Add("strSelectBelow",dtShow.Rows[0][0].ToString());
								
								JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\""); 
								JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\""); 
							}
							
						}
					}
				}
				
				// Returning here skips the jump and remark branches on this request.
				return;
			}

			// Reloads the grid and points both frames at the requested order, then drops the key
			// so it acts only once.
			if(Session["strSaleOrderID"]!=null)//转到指定的销售订单记录
			{
				ShowAll();
				Session.Add("strSelectMain",Session["strSaleOrderID"].ToString());
				Session.Add("strSelectBelow",Session["strSaleOrderID"].ToString());
								
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\""); 
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\""); 
				Session.Remove("strSaleOrderID");
				return;
			}

			// Copies the current selection into two further session keys, then resubmits the top
			// frame.
			if(Session["strRemarkData"]!=null)
			{
				Session.Remove("strRemarkData");
				if(this.ViewState["strSelection"]!=null)
				{
					Session.Add("strSelectSaleOrderID",this.ViewState["strSelection"].ToString());
					Session.Add("strSaleOrderIDMain",this.ViewState["strSelection"].ToString());
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
				}
				
			}


		}//end function Page_Load(object sender, System.EventArgs e)

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_left_Init);


		}
		#endregion

		/// <summary>
		/// Runs before Page_Load, so the columns exist when ShowAll binds. DataField equals the
		/// header text, so query column names must match these headers exactly.
		/// </summary>
		private void create_left_Init(object sender, System.EventArgs e)
		{
			//创建DataGridPro1
			string[] strHeaders={"销售订单号","单据日期","状态"};
			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection=false;
			
			for(int i=0;i<=strHeaders.GetUpperBound(0);i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeaders[i];
				bc.DataField=strHeaders[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}




	}
}
