/*
 * Lists return orders in a single-select grid and hands the chosen number to the other frames
 * through session. Rows come from 销售订单_出货主表, filtered to 交易格式 '2' and a 销售类型 starting with 'O'.
 * All of them are shown on first load or a ShowAll event, and only rows matching
 * Session["EventArg"] on a Search event. A click stores the first cell of the selected row in
 * Session["Selection"] and resubmits the top frame so its confirm button follows the selection. A
 * double-click stores it in Session["CancelID"] and closes the dialog with returnValue
 * "SubmitForm".
 */
namespace brametra.SalesOrder.Invoice
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <summary>
	///		退货单号选择
	/// </summary>
	public class cancelid_choose_main : System.Web.UI.Page
	{
		protected string[] strs;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Grid events are wired on every request because the handlers are not kept across
			// postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!this.Page.IsPostBack) 
			{
				ShowAll();
			}
			// Session["Event"] is cleared only after ShowAll or Search has been handled; any other
			// value returns early and stays in session.
			if (Session["Event"] != null) 
			{
				switch (Session["Event"].ToString()) 
				{
					case "ShowAll":
						ShowAll();
						break;
					case "Search":
						ShowSearchResult();
						break;
					default:
						return ;
				}
				Session["Event"] = null;	
				return ; 
			}
		}

		private void ShowSearchResult() 
		{
			System.Data.SqlClient.SqlCommand ShowCommand = new System.Data.SqlClient.SqlCommand();
			ShowCommand.Connection = this.sqlConnection1;
			// The aliases make the column names equal to the DataField names of the bound columns
			// added in Init. Each searched column is matched with LIKE against the argument
			// wrapped in %, so EventArg "A1" becomes "%A1%" and matches any value containing A1.
			ShowCommand.CommandText = " select 出货单号 AS 退货单号,单据日期 AS 退货日期, 客户编号, 退出单号 AS 出货单号,状态 from  销售订单_出货主表  where (( 交易格式='2' and substring(销售类型,1,1) = 'O') and (出货单号 like @EventArg or 单据日期 like @EventArg or 客户编号 like @EventArg or 退出单号 like @EventArg  or 状态 like @EventArg)) ";
			ShowCommand.Parameters.Add("@EventArg", System.Data.SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
			
			System.Data.SqlClient.SqlDataReader dr;
			this.sqlConnection1.Open();
			dr = ShowCommand.ExecuteReader();
			ShowDataGrid(dr);	
			dr.Close();		
			this.sqlConnection1.Close();
		}

		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
			this.DataGridPro1.DataSource = dataReader;
			this.DataGridPro1.DataBind();
		}

		private void ShowAll() 
		{
			System.Data.SqlClient.SqlCommand ShowCommand = new System.Data.SqlClient.SqlCommand();
			ShowCommand.Connection = this.sqlConnection1;
			ShowCommand.CommandText = "SELECT  出货单号 AS 退货单号,单据日期 AS 退货日期, 客户编号, 退出单号 AS 出货单号,状态 FROM 销售订单_出货主表 where( 交易格式='2' and substring(销售类型,1,1) = 'O') ORDER BY 出货单号,单据日期";
			this.sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dataReader = ShowCommand.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();	
			this.sqlConnection1.Close();
		}
		
		/// <summary>
		/// 选择条子的改变
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="arr_bSelection"></param>
		/// <param name="iMouseClickedRowIndex"></param>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string cancelID;
			// -1 means no row is selected; Selection is cleared so the top frame disables its
			// confirm button.
			int i = this.DataGridPro1.GetFirstSelectedItemIndex();
			if(i == -1)
			{
				Session["Selection"] = null; 
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].cancelid_choose_top");
				return ;
			}
			cancelID = ((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Text;
			// Empty cells render as "&nbsp;", which is stripped to get an empty ID.
			cancelID = cancelID.Replace("&nbsp;","");
			Session.Add("Selection",cancelID);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].cancelid_choose_top");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.cancelid_choose_main_Init);
		}
		#endregion

		private void cancelid_choose_main_Init(object sender, System.EventArgs e)
		{
			// Columns are added in Init so they exist on every request before view state and
			// postback data are processed. Their DataField values must match the query aliases, or
			// binding fails.
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "60,180";
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			strs = new string[5];
			strs[0] = "退货单号";
			strs[1] = "退货日期";			
			strs[2] = "客户编号";
			strs[3] = "出货单号";
			strs[4] = "状态";
			System.Web.UI.WebControls.BoundColumn TemplateColumn;
			for(int i =0;i<=strs.GetUpperBound(0);i++)
			{
				TemplateColumn = new System.Web.UI.WebControls.BoundColumn();
				TemplateColumn.HeaderText = strs[i];
				TemplateColumn.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(TemplateColumn);

			}
		}
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string cancelID;
			// Cell 0 is the first bound column, the return-number alias.
			int i = this.DataGridPro1.GetFirstSelectedItemIndex();
			cancelID = ((System.Web.UI.WebControls.TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[0].Text;
			cancelID = cancelID.Replace("&nbsp;","");
			Session.Add("CancelID",cancelID);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); 
			JSUtil.CloseWindow(this);
		}
	}
}
