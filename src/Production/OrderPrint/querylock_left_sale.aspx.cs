/*
 * Lists the distinct sales order numbers found among locked parent items (类型 'C' or 'M') in a
 * single-column DataGridPro. When OorC equals the sales-order radio text, the list is limited to
 * the FW1..FW2 range; when OorC is absent, every such order is listed. Init clears the shared
 * Session keys on the first load and adds the bound column on every request. Page_Load checks the
 * login, forces single selection and wires the handler. Selecting a row stores its values in
 * Session "DataGridSelection" and submits querylock_main_sale in frame_main.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querylock_left_sale 的摘要说明。
	/// </summary>
	public class querylock_left_sale : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowDataGrid( SqlDataReader dreader )
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Example: OorC "销售订单号码", FW1 "S01" and FW2 "S09" list the orders from S01 to S09
		/// inclusive; an empty FW1 applies only the upper bound.
		/// </summary>
		private void ShowAllOrder()
		{
			SqlCommand myCommand = new SqlCommand();
			if(Request["OorC"] !=null)
			{
				if(Request.QueryString["OorC"]=="销售订单号码")
				{
					if(Request.QueryString["FW1"]!="") 
						myCommand.CommandText = "select distinct  销售订单号 from 生产控制_锁定母件 where (类型='C' or 类型='M') and (销售订单号>=@fw1 and 销售订单号<=@fw2) order by 销售订单号 ASC";
					else //如果起始单号为空
						myCommand.CommandText = "select distinct  销售订单号 from 生产控制_锁定母件 where (类型='C' or 类型='M') and 销售订单号<=@fw2 order by 销售订单号 ASC";
					myCommand.Parameters.Add(new SqlParameter("@fw1",Request.QueryString["FW1"]==null?"":Request.QueryString["FW1"]));
					myCommand.Parameters.Add(new SqlParameter("@fw2",Request.QueryString["FW2"]==null?"":Request.QueryString["FW2"]));
				}
			}
			else
			{
				// With no OorC at all, the range filter is skipped and every locked sales order is
				// listed.
				myCommand.CommandText = "select distinct  销售订单号 from 生产控制_锁定母件 where (类型='C' or 类型='M') order by 销售订单号 ASC";
			}
			myCommand.Connection = sqlConnection1; 
			sqlConnection1.Open();
			// The finally block closes the connection even when the query or the binding throws.
			try
			{
				SqlDataReader myReader1 = myCommand.ExecuteReader() ;					
				ShowDataGrid(myReader1);
				myReader1.Close();
			}
			finally
			{
				sqlConnection1.Close();		
			}
		
		}
		/// <summary>
		/// Called through the delegate registered in Page_Load. No selection removes the stored
		/// values; otherwise the first selected row's cell texts, here only the sales order number,
		/// are saved before the main frame's form is submitted.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged( ref System.Web.UI.WebControls.DataGrid theDataGrid , bool [] arr_bSelection , int iMouseClickedRowIndex )
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");				
				return;
			}

			string [] arr_SelectValue;
			int iFirst = DataGridPro1.GetFirstSelectedItemIndex();
			arr_SelectValue = new string [ DataGridPro1.theDataGrid.Columns.Count ];

			if(iFirst>=0)
			{
				for( int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{				
					arr_SelectValue[i]=DataGridPro1.theDataGrid.Items[iFirst].Cells[i].Text.Trim() ;					 	
				}
				Session.Add("DataGridSelection",arr_SelectValue);	
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querylock_main_sale");
			}

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.End ends the request right after the redirect, so an empty or missing uid
			// never reaches the grid.
			if(Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			// Registration is repeated on every request because the delegate does not carry over
			// from one page object to the next.
			DataGridPro1.bAllowMultiSelection = false ;
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);						
			if(!IsPostBack)
			{
				ShowAllOrder();
			}
		}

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
			this.ID = "querylock_left_sale";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querylock_left_sale_Init);

		}
		#endregion

		/// <summary>
		/// Session keys are cleared only when the page is first shown, while the column is rebuilt
		/// on every request.
		/// </summary>
		private void querylock_left_sale_Init(object sender, System.EventArgs e)
		{		
			string[] arr_HeaderText;
			arr_HeaderText= new string [] {"销售订单号"};
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");				
				Session.Remove("AllFields");				
				Session.Remove("ShowFields");					
				Session.Remove("KeyField");							
				Session.Remove("OrderField");									
				Session.Remove("NoOrderFields");
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				
			}
				
			for(int i=0;i<1;i++)
			{
				System.Web.UI.WebControls.BoundColumn objColumn = new System.Web.UI.WebControls.BoundColumn();
				objColumn.HeaderText = arr_HeaderText[i];  			
				// Binding by the header text means the column reads the 销售订单号 field of the query
				// result.
				objColumn.DataField=arr_HeaderText[i] ;
				DataGridPro1.theDataGrid.Columns.Add(objColumn) ;			
			}				
			
		}



	}
}
