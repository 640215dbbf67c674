/*
 * Lists unapproved production orders as order-number and line-number pairs in a single-selection
 * DataGridPro and reports the chosen row to the other frames through session state. The query
 * joins the order table to the material master and keeps rows with status '1' or '2', type other
 * than 'P' and common status 'N', sorted by order then line. create_left_Init wires the selection
 * handler and adds the two bound columns on every request; on a first request it also clears the
 * grid-related session keys. Page_Load sends visitors without a "uid" to the login page and fills
 * the grid on first load or when "ShowNew_Order" is "yes".
 */
namespace brametra.Production.Order
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;
	using brametra.CustomControl;
	/// <summary>
	/// Webform create_left 的摘要说明。
	/// </summary>
	public class create_left : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, opened and closed inside ShowAllOrder around each
		/// query.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		private void ShowDataGrid(SqlDataReader dreader)
		{
			// DataBind reads the forward-only reader right away, so it must run before the caller
			// closes the reader.
			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
		}

		private void ShowAllOrder()
		{
			SqlCommand Command = new SqlCommand();
			Command.CommandText = "select 生产订单号,行号 from 生产控制_未审订单,物料档案_基本档案 where 物料档案_基本档案.物料编号=生产控制_未审订单.物料编号 and (状态='1' or 状态='2') and (类型<>'P') and (共同状态='N') order by 生产订单号 ASC,行号 ASC";
			Command.Connection = this.sqlConnection1;
			this.sqlConnection1.Open();
			SqlDataReader dreader = Command.ExecuteReader();
			this.ShowDataGrid(dreader);
			dreader.Close();			
			this.sqlConnection1.Close();

		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// With nothing selected the key is removed and only the main frame is refreshed; the
			// top frame is left as it is.
			if(DataGridPro1.SelectedItemCount ==0)
			{
				Session.Remove("DataGridSelection");
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");	
				return;
			}
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			string orderKey;
			// The key joins the first cell, read through GetCellValue, with the raw text of the
			// second; order "P001", line "2" gives "P001,2".
			orderKey = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[index].Cells[0])+ ","+DataGridPro1.theDataGrid.Items[index].Cells[1].Text;
			
			Session.Add("DataGridSelection",orderKey);
			Session.Add("DataGridSelection_top",orderKey);
			this.ViewState.Add("order",orderKey);			
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].create_main");
			// "left_submit" is a one-shot flag: when set, it is consumed and the top frame is not
			// resubmitted; otherwise the top frame is resubmitted too.
			if(Session["left_submit"] !=null)
				Session.Remove("left_submit") ;		
			else
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
			

		}

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			this.DataGridPro1.bAllowMultiSelection = false;

			if(!IsPostBack)
			{
				//保存当前登录用户
				this.ViewState.Add("Currentiy_UserID",Session["uid"].ToString().Trim());
				ShowAllOrder();
			}	
			// One-shot refresh request from another page; the key is removed so the next load does
			// not query again.
			if(Session["ShowNew_Order"] != null)
				if(Session["ShowNew_Order"].ToString() == "yes")
				{
					Session.Remove("ShowNew_Order");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器
		///		修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_left_Init);
		}

		private void create_left_Init(object sender, System.EventArgs e)
		{
			// Event wiring is not kept between requests, so the handler is attached again on every
			// Init.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);		
			String[] field = {"生产订单号", "行号"};
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				this.DataGridPro1.bAllowMultiSelection = false;
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;

			}

			// Columns are added on each request, postbacks included; the bound of 2 matches the
			// field array.
			for(int i=0;i<2;i++)
			{
				BoundColumn datafield1 = new BoundColumn();
				datafield1.HeaderText = field[i];
				datafield1.DataField = field[i];			
				this.DataGridPro1.theDataGrid.Columns.Add(datafield1);
			}
		}
		#endregion
	}
}
