/*
 * List frame of the rework plan screen. It shows the production order lines that can be reworked
 * and turns a row click into a selection key for the detail and toolbar frames. Grid columns are
 * built in the Init handler on every request. ShowAllOrder binds rows from a fresh query. A
 * selection is written to Session as "order no,line no", under DataGridSelection for
 * reworkplan_main and under DataGridSelection_top for the toolbar, before frame_main is submitted.
 */
namespace brametra.Production.Order
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.Configuration;
    using brametra.CustomControl;

    public class reworkplan_left : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per page instance, opened and closed inside ShowAllOrder.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void ShowDataGrid(SqlDataReader dreader)
		{

			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();
		}
		private void ShowAllOrder()
		{
			SqlCommand dcmd = new SqlCommand();
			// Lists unapproved order lines in status 5 or 6 whose type is not 'P' and whose 共同状态
			// is 'N'. The join to the material master leaves out lines that have no material
			// record. Rows are sorted by order number, then line number.
			dcmd.CommandText = @"select 生产控制_未审订单.生产订单号,生产控制_未审订单.行号,生产控制_未审订单.物料编号 
                from 生产控制_未审订单,物料档案_基本档案 
                where 物料档案_基本档案.物料编号=生产控制_未审订单.物料编号 
                and (状态='5' or 状态='6') 
                and (类型<>'P') 
                and (共同状态='N')
                order by 生产订单号 ASC,行号 ASC";
			dcmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=dcmd.ExecuteReader();
	
			// The reader is bound while the connection is still open; closing either before
			// DataBind would leave nothing to read.
			ShowDataGrid(dreader);

			dreader.Close();
			sqlConnection1.Close();
		}
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the detail key is cleared and the main frame is still
			// submitted; DataGridSelection_top is left as it was.
			if(DataGridPro1.SelectedItemCount==0 )
			{	
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");

				return;
			}
            String Orderandrow;
			int iiii;

			iiii=DataGridPro1.GetFirstSelectedItemIndex();
			Orderandrow=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iiii].Cells[0]);
			Orderandrow=Orderandrow+","+DataGridPro1.theDataGrid.Items[iiii].Cells[1].Text;
			Session.Add("DataGridSelection",Orderandrow);
			Session.Add("DataGridSelection_top",Orderandrow);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reworkplan_main");		

		}
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Both a missing and an empty uid count as not logged in.
            if( Session["uid"] == null || Session["uid"].ToString()=="")
            {
                Response.Redirect( Request.ApplicationPath+"/PleaseLogin.aspx");
                Response.End();
            }
			
			DataGridPro1.bAllowMultiSelection = false;

			// reworkplan_main sets ShowNew_Order after a delete. This branch reloads the grid even
			// on a postback so the deleted row disappears, and the flag is consumed first so the
			// reload happens once.
			if(Session["ShowNew_Order"] != null && Session["ShowNew_Order"].ToString() == "yes" )
			{
				Session.Remove("ShowNew_Order");
				ShowAllOrder();
				return;
			}

			if(!IsPostBack)
			{
				this.ViewState.Add("Currentiy_UserID",Session["uid"].ToString().Trim());

				ShowAllOrder();

			}

		}
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.reworkplan_left_Init);

		}
		#endregion

		private void reworkplan_left_Init(object sender, System.EventArgs e)
		{
			// The handler is hooked in Init, before Load, so the grid's selection event finds it
			// on the postback that raises it.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new  brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler( DataGridPro1_OnSelectionChanged );

			String [] showfields_width = new String[3];
			showfields_width[0]="生产订单号";
			showfields_width[1]="行号";
			showfields_width[2]="物料编号";      

			
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");		
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.bAllowMultiSelection = false;
				DataGridPro1.Align = DataGridPro.GridAlign.Full;		
			}

			BoundColumn bc1;
			// Columns are added on every request, including postbacks. Each DataField must equal a
			// column name returned by the query in ShowAllOrder.
			for(int i=0;i<3;i++)
			{
				bc1 = new BoundColumn();
				bc1.HeaderText = showfields_width[i];
				bc1.DataField = showfields_width[i];
				DataGridPro1.theDataGrid.Columns.Add(bc1);
			}


		
			
		}
	}
}
