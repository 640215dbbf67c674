/*
 * Lists the distinct 预完工日 values of orders that fall within the date range and open or closed
 * state given by the query string, one date per grid row. On first load ShowAllOrder builds and
 * runs the query, and ShowDataGrid cuts each value down to a short date. Selecting a row stores
 * that row's cell texts in Session["DataGridSelection"] and resubmits querycomplete_main_date in
 * frame_main. Init clears the shared session keys on first load and rebuilds the single date
 * column on every request.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// Summary description for querycomplete_left_date.
	/// </summary>
	public class querycomplete_left_date : System.Web.UI.Page
	{
		#region 构造函数

		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion
		#region 控件

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion

		#region 显示DataGrid的方法

		/// <summary>
		/// 显示DataGrid
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();

			for(int i=0; i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cell 0 text is parsed back into a DateTime and written out as a short date in
				// the server's current culture.
				DataGridPro1.theDataGrid.Items[i].Cells[0].Text = System.DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text.Trim()).ToShortDateString();
			}

		}

		/// <summary>
		/// 显示所有工单编号
		/// </summary>
		private void ShowAllOrder()
		{
			SqlCommand sqlCommand = new SqlCommand();
			SqlDataReader sqlDataReader;

			// OorC chooses the state test: 未关闭 keeps rows whose 状态 is not '9', and 已关闭 keeps rows
			// whose 状态 is '9'. Both keep only 类型 C or M and sort by date ascending.
			if( Request["OorC"] != null )
			{
				if(Request.QueryString["OorC"]=="未关闭")
				{
					// An empty FW1 drops the lower bound, while FW2 always sets the inclusive
					// upper bound. Both values are parsed as dates before their text goes into the
					// query.
					if(Request.QueryString["FW1"] != "")
					{
                        sqlCommand.CommandText = "select distinct  预完工日 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and (预完工日>='"
							+System.DateTime.Parse(Request.QueryString["FW1"])
                            +"' and 预完工日<='" 
							+System.DateTime.Parse(Request.QueryString["FW2"])
							+"') order by 预完工日 ASC";
					}
					else
					{
                        sqlCommand.CommandText = "select distinct  预完工日 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and 预完工日<='"
							+System.DateTime.Parse(Request.QueryString["FW2"])
							+"' order by 预完工日 ASC";
					}
				}

				if(Request.QueryString["OorC"]=="已关闭")
				{
					if(Request.QueryString["FW1"] != "")
					{
                        sqlCommand.CommandText = "select distinct  预完工日 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M') and (预完工日>='"
							+System.DateTime.Parse(Request.QueryString["FW1"])
							+"' and 预完工日<='" 
							+System.DateTime.Parse(Request.QueryString["FW2"])
							+"') order by 预完工日 ASC";
					}
					else
					{
                        sqlCommand.CommandText = "select distinct  预完工日 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M')  and 预完工日<='"
							+System.DateTime.Parse(Request.QueryString["FW2"])
							+"' order by 预完工日 ASC";
					}
				}
			}

			sqlCommand.Connection = sqlConnection1;

			sqlConnection1.Open();
			sqlDataReader = sqlCommand.ExecuteReader();
			ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			sqlConnection1.Close();
		}
		#endregion
		#region DataGrid的选择事件

		/// <summary>
		/// Matches DataGridPro's selection delegate. Multi-selection is off, so only the first
		/// selected row is used.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			//如果没有选择行
			if(DataGridPro1.SelectedItemCount==0)
			{
				// With no row selected, the key is removed so the main frame finds no selection.
				Session.Remove("DataGridSelection");
				return;
			}

			//单选
			string[] strArrFirstRecord;
			int iFirstSelectedIndex = DataGridPro1.GetFirstSelectedItemIndex();
			// The array has one slot per grid column, here just the date, and each slot gets that
			// cell's trimmed text.
			strArrFirstRecord = new string[DataGridPro1.theDataGrid.Columns.Count];
			// A negative index leaves the session unchanged and resubmits nothing.
			if(iFirstSelectedIndex >=0)
			{
				for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					strArrFirstRecord[i]=DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[i].Text.Trim();
				}
				Session.Add("DataGridSelection",strArrFirstRecord);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querycomplete_main_date");
			}
		}
		
		#endregion
		#region 事件处理方法

		private void Page_Load(object sender, System.EventArgs e)
		{

			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			#region 处理DataGridPro的事件

			//模式
			DataGridPro1.bAllowMultiSelection = false;

			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			#endregion
			
			if(!IsPostBack)
			{
				ShowAllOrder();
			}
		}

		#endregion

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
			this.ID="querycomplete_left_date";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycomplete_left_date_Init);

		}
		#endregion

		/// <summary>
		/// Runs at Init, so the column exists before Load and the selection event on every request.
		/// Session keys are cleared only on first load.
		/// </summary>
		private void querycomplete_left_date_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			}	

			#region 初始化字段			
			string[] strShowFieldsArray = {"预完工日"};

			// The list holds one field, so the loop adds exactly one bound column.
			for(int i=0;i<1;i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strShowFieldsArray[i];
				bc.DataField = strShowFieldsArray[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			#endregion		
		}

	}
}
