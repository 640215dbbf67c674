/*
 * Lists every distinct year, area and product combination from the table 销售订单_地区产品 in a grid and
 * keeps the selected row's three keys in hidden text boxes. When a row is selected, its keys are
 * put into the query string of the main and below frames and both are submitted. The top frame's
 * toolbar is flagged through Session["Toolbar"] so that edit and delete become available. An
 * Event=Delete request removes the row matching the posted keys, rebinds the grid and resubmits
 * the other frames with an empty key string. Every request checks the session login first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Result
{
	public class areaproductgrade_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance; Delete opens and closes it within a single call.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a user id in session the request is sent to the login page and ended, so
			// nothing below runs.
			if (Session["uid"] == null || Session["uid"].ToString() =="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// The grid is bound here only on the first request; on postbacks it is rebound only by
			// an event handled in EventDealWith.
			if(!IsPostBack)
			{
				ShowAll();
			}
			// The handler is attached on every request because event subscriptions are not kept
			// between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			// EventDealWith runs before the hidden boxes are cleared, so Delete still sees the
			// keys posted from the last selection.
			EventDealWith();
			// After this, no key remains in the boxes unless the selection handler sets it again
			// during this request.
			SelectFirstData.Text = "";
			SelectSecondData.Text = "";
			SelectThirdData.Text = "";
		}
		/// <summary>
		/// Dispatches on the Event query-string value; a missing or unknown value does nothing.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case"Delete":
						JSUtil.ExecuteBlock(this,"areaproductgrade_left.action=\"areaproductgrade_left.aspx\"");
						if(Delete())
						{
							ShowAll();
							// An empty strLeft makes the main frame clear its fields, because the
							// displayed row no longer exists.
							JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_main\"].areaproductgrade_main.action=\"areaproductgrade_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].areaproductgrade_main");
							JSUtil.ExecuteStartup(this,String.Format("parent.frames[\"frame_below\"].areaproductgrade_below.action=\"areaproductgrade_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaproductgrade_below");
						}
						break;
					case"ShowAll":
						JSUtil.ExecuteBlock(this,"areaproductgrade_left.action=\"areaproductgrade_left.aspx\"");
						ShowAll();
						break;
					default:
						break;			
				}
			}
		}
		/// <summary>
		/// Deletes the rows whose year, area and product equal the hidden box values and logs
		/// success through DBUtil. When the command throws, it alerts with the exception message,
		/// closes the connection and returns false.
		/// </summary>
		private bool Delete()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlConnection1.Open();
			sqlCommand1.CommandText = "delete from 销售订单_地区产品 where  年=@Year and 地区编号=@AreaID and 物料编号=@ProductID";
			sqlCommand1.Parameters.Add(new SqlParameter("@Year", SelectFirstData.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@AreaID", SelectSecondData.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@ProductID", SelectThirdData.Text));
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 310, null,"删除表“销售订单_地区产品”中记录成功！");
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + ex.Message);	
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}
		private void ShowAll()
		{
			// Builds a select distinct over the three aliased columns, joined by commas. The
			// aliases match the DataField names of the columns added in the Init handler, which is
			// what lets the grid bind them.
			string [] arr_strField = new string[3];
			arr_strField[0] = "销售订单_地区产品.年  as   年度";
			arr_strField[1] = "销售订单_地区产品.地区编号  as 地区编号";
			arr_strField[2] = "销售订单_地区产品.物料编号  as  产品编号";
			string strCommand = "select distinct "+ arr_strField[0];
			for(int i=1;i<=arr_strField.GetUpperBound(0);i++)
			{
				strCommand += ","+arr_strField[i];
			}
			strCommand += "  from  销售订单_地区产品 order by 销售订单_地区产品.年,销售订单_地区产品.地区编号,销售订单_地区产品.物料编号";
			// The result is read back from theDataSet under the same table name that was passed to
			// ExecuteSelectCommand.
			DBZenberia dbZenberia =new DBZenberia();			
			dbZenberia.ExecuteSelectCommand(strCommand ,"销售订单_地区产品");
			ShowDataGrid(dbZenberia.theDataSet.Tables["销售订单_地区产品"]);			
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// With no row selected, the keys are cleared and the other frames are left alone.
		/// Otherwise the first selected row's cells go into the boxes trimmed and into strLeft
		/// untrimmed. For example, year Y, area A and product P give strLeft=Y;A;P, which the main
		/// page splits on semicolons.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged( ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[]	arr_strField = new string[3];
			if(DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";
				SelectSecondData.Text = "";
				SelectThirdData.Text = "";
				return;

			}

			int id = DataGridPro1.GetFirstSelectedItemIndex();

			// Tells the top frame to enable edit and delete on its next load; the top frame clears
			// the flag once it reads it.
			Session.Add("Toolbar", "btnEditDelete");
			arr_strField[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[id].Cells[0]);
			arr_strField[1] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[id].Cells[1]);
			arr_strField[2] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[id].Cells[2]);
			SelectFirstData.Text = arr_strField[0].Trim();
			SelectSecondData.Text = arr_strField[1].Trim();
			SelectThirdData.Text = arr_strField[2].Trim();

			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_main\"].areaproductgrade_main.action=\"areaproductgrade_main.aspx?strLeft={0};{1};{2}\";", arr_strField[0], arr_strField[1], arr_strField[2]));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].areaproductgrade_main");
			JSUtil.ExecuteStartup(this, string.Format("parent.frames[\"frame_below\"].areaproductgrade_below.action=\"areaproductgrade_below.aspx?strLeft={0};{1};{2}\";", arr_strField[0], arr_strField[1], arr_strField[2]));
			JSUtil.SubmitForm(this, "parent.frames[\"frame_below\"].areaproductgrade_below");
			// Resubmitting the top frame is what makes it read the Toolbar flag set above.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].areaproductgrade_top");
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
            this.Init += new EventHandler(areaproductgrade_left_Init);

        }
        #endregion

        /// <summary>
        /// Adds the three bound columns on every request during Init, before view state is loaded,
        /// so the grid has its columns on postbacks too. Each column's header and data field use
        /// the alias names produced by ShowAll.
        /// </summary>
        private void areaproductgrade_left_Init(object sender, EventArgs e)
        {
            string[] arr_strField = new string[3];
            arr_strField[0] = "年度";
            arr_strField[1] = "地区编号";
            arr_strField[2] = "产品编号";
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            for (int i = 0; i <= arr_strField.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = arr_strField[i];
                bc.DataField = arr_strField[i];
                DataGridPro1.theDataGrid.Columns.Add(bc);
            }
        }
	}
}
