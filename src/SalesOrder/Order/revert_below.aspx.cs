/*
 * Lists the lines of one sales order that have status 'CL' and sets a chosen line back to 'OP'.
 * Page_Load copies the order number from Session["strSelectBelow"] into ViewState, so later
 * postbacks keep it, and fills the grid through ShowAll. Clicking a row stores that row's item
 * number in ViewState and submits the top frame. On a later load where
 * Session["RevertSaleOrderRow"] is present, RevertSaleOrderRow updates that line. The page then
 * reloads the grid, sets the order header to 'OP' through RevertSaleOrder, and sets
 * Session["RevertRowSuccess"] before submitting the top frame again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// revert_below 的摘要说明。
	/// </summary>
	/// 
	public class revert_below : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose eight bound columns are created in revert_below_Init; ShowAll binds data to
		/// them by column name.
		/// </summary>
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by every database method here; each one closes it, opens it, and closes it again
		/// when done.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			// The aliases in the select list must give the same names that revert_below_Init uses
			// as DataField, or those grid columns cannot bind.
			string [] szColumns=new string[8];
			szColumns[0]="行号";
			// Qualified with the table name because both joined tables have this column, and the
			// join compares them.
			szColumns[1]=" 销售订单_订单子表.物料编号";
			szColumns[2]="物料名称";
			szColumns[3]="物料规格";
			szColumns[4]=" 数量  as  销售订单数量";
			szColumns[5]="库存数量  as  出货量";
			szColumns[6]="退货数量  as  退货量";
			szColumns[7]="状态";

			DataSet ds = new DataSet();

			DataTable tblItemBrand = null;

			SqlDataAdapter sqlda=new SqlDataAdapter();
			SqlCommand mycommand=new SqlCommand();
			sqlda.SelectCommand=mycommand;
			mycommand.Connection=sqlConnection1;
			
			// Closing first means Open never runs on a connection that is already open, which
			// would throw; Close on a closed connection does nothing.
			sqlConnection1.Close();
			sqlConnection1.Open();

			mycommand.CommandText="select "+szColumns[0];
			// Joins the entries with commas, giving "select 行号, 销售订单_订单子表.物料编号, ..., 状态".
			for (int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				mycommand.CommandText=mycommand.CommandText+","+szColumns[i];
			}

			//条件筛选
			mycommand.CommandText=mycommand.CommandText
				+" FROM   销售订单_订单子表   INNER JOIN   物料档案_基本档案  ON  销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号   where    销售订单号=@orderId   and   状态='CL' ";
			// ViewState["strSelectBelow"] must already be set; Page_Load calls ShowAll only after
			// storing it.
			mycommand.Parameters.Add(new SqlParameter("@orderId", this.ViewState["strSelectBelow"].ToString()));
			sqlda.Fill(ds);
			tblItemBrand=ds.Tables[0];

			sqlConnection1.Close();
			
			//读出状态并
			for (int i=0;i<tblItemBrand.Rows.Count;i++)
			{
				// The value is trimmed so that trailing spaces stored in the column do not stop
				// the match.
				if (tblItemBrand.Rows[i]["状态"].ToString().Trim()=="CL")
				{
					tblItemBrand.Rows[i]["状态"]="CL.已关闭";
				}
			}

			DataGridPro1.DataSource=tblItemBrand;
			DataGridPro1.DataBind();

			//保存查询结果集
			this.ViewState.Add("dtOrder" ,tblItemBrand);
		}

		/// <summary>
		/// Sets one order line, matched by order number and item number, to 'OP' and stamps the
		/// date and user. Returns 0 on success. Returns -1 after showing the database error in an
		/// alert. The item number comes first, matching the call in Page_Load.
		/// </summary>
		private int RevertSaleOrderRow(string strBomID , string strSaleOrderID)
		{
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;
	
			//取日期
			string strDate=DateTime.Today.ToShortDateString();
			
			//add string
			string strCommandCondition=" 状态='OP' ";
			strCommandCondition += ", 修改日期= @date";
			strCommandCondition += ", 修改人= @uid";

			sqlConnection1.Close();
			sqlConnection1.Open();
			mycommand.CommandText=string.Format("update  销售订单_订单子表   set  {0}   where  销售订单号=@orderId and  物料编号=@bomId" , strCommandCondition );
			mycommand.Parameters.Add(new SqlParameter("@date", strDate));
			// Session["uid"] is non-empty here because Page_Load redirects anonymous requests
			// first.
			mycommand.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			mycommand.Parameters.Add(new SqlParameter("@orderId", strSaleOrderID));
			mycommand.Parameters.Add(new SqlParameter("@bomId", strBomID));

			try
			{
				mycommand.ExecuteNonQuery();
				// The log entry is written only after the update returns without an exception.
				DBUtil.WriteLog(Session["uid"].ToString() , this.Request.UserHostAddress , 276 , null , "销售订单记录项还原成功！");
				
			}
			catch(Exception e)
			{
				// The connection is closed here as well, because the early return skips the Close
				// at the end.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}

		//改变销售订单的存货状态，只更新销售订单，不更新库存
		private int RevertSaleOrder(string strSaleOrderID)
		{
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;
	
			//取日期
			string strDate=DateTime.Today.ToShortDateString();
			
			//add string
			string strCommandCondition=" 状态='OP' ";
			strCommandCondition += ", 修改日期= @date";
			strCommandCondition += ", 修改人= @uid";

			sqlConnection1.Close();
			sqlConnection1.Open();
			// Updates the order header row rather than its lines, so the whole order goes back to
			// 'OP' once one line is reverted.
			mycommand.CommandText=string.Format("update  销售订单_订单主表   set  {0}  where  销售订单号=@orderId" , strCommandCondition );
			mycommand.Parameters.Add(new SqlParameter("@date", strDate));
			mycommand.Parameters.Add(new SqlParameter("@uid", Session["uid"].ToString()));
			mycommand.Parameters.Add(new SqlParameter("@orderId", strSaleOrderID));

			try
			{
				mycommand.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString() , this.Request.UserHostAddress , 276 , null , "销售订单关闭成功！");
				
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			sqlConnection1.Close();
			return 0;
		}		

		/// <summary>
		/// An iMouseClickedRowIndex of -1 means no row was clicked. Cell 1 is the item number
		/// column in the order built by revert_below_Init.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int i=iMouseClickedRowIndex;

			string strTheNumber=null;
			if ( i != -1 )
			{
				strTheNumber=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();

				this.ViewState.Add("strDataGridSelection" , strTheNumber);
				
				// This flag and the form submit below tell the top frame that a row has been
				// picked.
				Session.Add("strSelectRow" , "yes");

				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].revert_top");
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//登陆处理
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// Attached on every request, because event subscriptions are not kept between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			//接收返回页面的数据
			if (Session["strSelectBelow"]!=null)
			{
				this.ViewState.Add("strSelectBelow" ,Session["strSelectBelow"].ToString());
				// The key is removed so that only the first load after a selection in the left
				// frame rebinds the grid; postbacks then use the ViewState copy.
				Session.Remove("strSelectBelow");

				// One width for each of the eight columns, in column order.
				DataGridPro1.szColumnsWidth="80,150,150,150,80,80,80,80";
				ShowAll();
			}

			//接收点击还原后的消息
			if(Session["RevertSaleOrderRow"]!=null)
			{
				// Removed before processing so the revert request runs once.
				Session.Remove("RevertSaleOrderRow");

				if (this.ViewState["strDataGridSelection"] != null)
				{
					if (this.ViewState["strSelectBelow"]!=null)
					{
						if (RevertSaleOrderRow(this.ViewState["strDataGridSelection"].ToString() , this.ViewState["strSelectBelow"].ToString().Trim()) != -1)
						{
							// The selection is cleared so that a repeated request without a new
							// click updates nothing.
							this.ViewState.Remove("strDataGridSelection");
							ShowAll();

							//更新销售订单状态
							RevertSaleOrder(this.ViewState["strSelectBelow"].ToString().Trim());

							Session.Add("RevertRowSuccess" , "yes");

							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].revert_top");
						}
					}
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revert_below_Init);

		}
		#endregion

		/// <summary>
		/// Builds the grid columns on every request, before view state and Page_Load run. Each
		/// header text is also the DataField, so it must match a column name returned by ShowAll.
		/// </summary>
		private void revert_below_Init(object sender, System.EventArgs e)
		{
			string [] szColumns=new string[8];
			szColumns[0]="行号";
			szColumns[1]="物料编号";
			szColumns[2]="物料名称";
			szColumns[3]="物料规格";
			szColumns[4]="销售订单数量";
			szColumns[5]="出货量";
			szColumns[6]="退货量";
			szColumns[7]="状态";

			BoundColumn bc;
			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection=false;
			for (int i=0;i<=szColumns.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();

				bc.HeaderText=szColumns[i];
				bc.DataField=szColumns[i];
				
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
