/*
 * Shows order-number and line-number pairs from two joined tables in a single-select grid and
 * passes the chosen pair to sibling frames. Init hooks the selection handler and adds the two
 * bound columns on every request. Load checks the login and binds the grid on first load or when
 * the session flag ShowNew_Order is "yes". A selection stores "order,line" in session and view
 * state, then submits the main frame and, unless left_submit is set, the top frame.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Production.Order
{
	public class rework_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by ShowAllOrder, which opens and closes it around each query.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowDataGrid(SqlDataReader dreader) 
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
	
		private void ShowAllOrder()
		{
			SqlCommand SelectAllBlocks=new SqlCommand();
			// Rows come back ascending by order number, then line number, so the grid lists an
			// order's lines together.
			SelectAllBlocks.CommandText="select 生产订单号,行号 "+
										"from 生产控制_已审订单,物料档案_基本档案 "+
										"where 物料档案_基本档案.物料编号=生产控制_已审订单.物料编号 "+
										"and (状态<>'0' and 状态<>'9') and (类型<>'P') order by 生产订单号 ASC,行号 ASC";
			SelectAllBlocks.Connection=this.sqlConnection1;    
			sqlConnection1.Open();
			SqlDataReader myReaderBlocks=SelectAllBlocks.ExecuteReader();
			ShowDataGrid(myReaderBlocks);
			// The grid reads rows straight from the reader during DataBind, so the reader is
			// closed only after binding and before the connection.
			myReaderBlocks.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			// With nothing selected, the stored selection is removed before the main frame is
			// refreshed.
			if(DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].rework_main");
				return;
			}
			else
			{
				int iFirstSelectedItemIndex = DataGridPro1.GetFirstSelectedItemIndex();
				string temp;
				temp=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[0])+","+DataGridPro1.theDataGrid.Items[iFirstSelectedItemIndex].Cells[1].Text;
				Session.Add("DataGridSelection",temp);
				Session.Add("DataGridSelection_top",temp);
				this.ViewState.Add("order",temp);
			}
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].rework_main");
			// left_submit skips refreshing the top frame once and is then cleared.
			if(Session["left_submit"]==null)
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].rework_top");
			else
				Session.Remove("left_submit");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
            // A missing or empty uid redirects to the login page and ends the response.
            if ((Session["uid"] == null) || (Session["uid"].ToString() == ""))
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            
			DataGridPro1.bAllowMultiSelection = false;
            if (!IsPostBack)
            {
                this.ViewState.Add("Currentiy_UserID", Session["uid"].ToString().Trim());
                ShowAllOrder();
            }
            // Rebinds even on postback; the flag is removed so the reload happens only once.
            if((Session["ShowNew_Order"]!=null)&&(Session["ShowNew_Order"].ToString()=="yes"))
            {
                Session.Remove("DataGridSelection_top");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "rework_left";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_left_Init);
		}
		#endregion

		private void create_left_Init(object sender, EventArgs e) 
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			BoundColumn myBoundColumn;
			string[] str_array=new string[2];
			str_array[0]="生产订单号";
			str_array[1]="行号";

			if (!IsPostBack) 
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				DataGridPro1.bAllowMultiSelection  = false;
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Runs on every request, postbacks included, so both columns exist before Load binds
			// data.
			for(int i=0;i<2;i++)
			{
				myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = str_array[i];
				myBoundColumn.DataField = str_array[i];     
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
