/*
 * Lists the distinct material numbers (物料编号) of approved type C or M orders in a one-column grid,
 * for the frame next to querycomplete_main_stuff. The OorC query value selects open or closed
 * status, and FW1 and FW2 give the range. Load redirects visitors with no uid, attaches the
 * single-selection handler and queries on the first request only. A chosen row is copied into
 * Session["DataGridSelection"], and JSUtil.SubmitForm is then called with the main frame's
 * querycomplete_main_stuff path.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.OrderPrint
{
	/// <summary>
	/// querycomplete_left_stuff 的摘要说明。
	/// </summary>
	public class querycomplete_left_stuff : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// A connection per page instance, opened only for the duration of ShowAllOrder.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// The grid reads the reader during DataBind, so it must be bound before the reader is
		/// closed.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource = dreader;
			this.DataGridPro1.DataBind();

		}
		private void ShowAllOrder()
		{
			SqlCommand dcom = new SqlCommand();
			
			if(Request["OorC"] != null)
			{
				if(Request.QueryString["OorC"] == "未关闭")
				{
					// Without FW1, only the upper bound 物料编号 <= FW2 applies. An absent FW1 runs
					// the bounded form with an empty @FW1, and an empty lower bound lets every
					// value through.
					if(Request.QueryString["FW1"] != "")
						dcom.CommandText = "select distinct  物料编号 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and (物料编号>=@FW1 and 物料编号<=@FW2) order by 物料编号 ASC";
					else
						dcom.CommandText = "select distinct  物料编号 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and 物料编号<=@FW2 order by 物料编号 ASC";
				}
				// 已关闭 swaps the status test to status = '9'.
				if(Request.QueryString["OorC"] == "已关闭")
				{
					if(Request.QueryString["FW1"] != "")
						dcom.CommandText = "select distinct  物料编号 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M') and (物料编号>=@FW1 and 物料编号<=@FW2) order by 物料编号 ASC";
					else
						dcom.CommandText = "select distinct  物料编号 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M')  and 物料编号<=@FW2 order by 物料编号 ASC";
				}
			}
			// The "" prefix makes an absent value an empty string, so the parameters never hold
			// null.
			dcom.Parameters.Add("@FW1", "" + Request.QueryString["FW1"]);
			dcom.Parameters.Add("@FW2", "" + Request.QueryString["FW2"]);
			
			dcom.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader = dcom.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			// The reader is closed ahead of the connection.
			sqlConnection1.Close();
		}
		/// <summary>
		/// Clears the session entry when nothing is selected; otherwise the first selected row's
		/// cells, trimmed, are stored and handed on.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if(this.DataGridPro1.SelectedItemCount == 0)
			{
				Session.Remove("DataGridSelection");
				return;
			}
			string[] arSelected;
			int iFirstSelection = this.DataGridPro1.GetFirstSelectedItemIndex();
			arSelected = new string[this.DataGridPro1.theDataGrid.Columns.Count];
			// A negative first index skips both the session write and the submit.
			if(iFirstSelection >= 0)
			{
				for(int iCols=0; iCols<this.DataGridPro1.theDataGrid.Columns.Count; iCols++)
					arSelected[iCols] = ((TableRow)this.DataGridPro1.theDataGrid.Items[iFirstSelection]).Cells[iCols].Text.Trim();

				Session.Add("DataGridSelection", arSelected);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querycomplete_main_stuff");
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End prevents the rest of the load from running without a login.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			this.DataGridPro1.bAllowMultiSelection = false;
			// Attached anew on each request, because the page object is rebuilt and the selection
			// is raised during a postback.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += 
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			if (!IsPostBack)
			{
				// The query runs once, on the first request.
				ShowAllOrder();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// base.OnInit raises Init after InitializeComponent has attached
			// querycomplete_left_stuff_Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "querycomplete_left_stuff";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycomplete_left_stuff_Init);

		}
		#endregion

		/// <summary>
		/// On the first visit it clears the shared session keys; on every request it adds the 物料编号
		/// column, whose DataField must match the selected column name.
		/// </summary>
		private void querycomplete_left_stuff_Init(object sender, EventArgs e)
		{
			string[] strA_set;
			strA_set = new string[]{"物料编号"};

			if(!this.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			
			
			
		
			// A single pass, equal to the one name in strA_set.
			for(int iIndex=0; iIndex<1;iIndex++)
			{
				BoundColumn column = new BoundColumn();
			
				column.HeaderText = strA_set[iIndex];
				column.DataField = strA_set[iIndex];
			
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}


		}
	}
}
