/*
 * Lists the distinct production departments (生产部门) of approved orders of type C or M in a
 * one-column grid. The list is filtered to open or closed status and to a range, all taken from
 * the query string. Init adds the single bound column, and Load checks the login and subscribes
 * the selection handler. The query runs only on the first request. Picking a row stores its
 * trimmed cell texts in Session["DataGridSelection"] and calls JSUtil.SubmitForm with a script
 * path naming the main frame's querycomplete_main_dept.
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
	/// querycomplete_left_dept 的摘要说明。
	/// </summary>
	public class querycomplete_left_dept : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Each page instance builds its own connection from the BrametraSqlConnectionString app
		/// setting; ShowAllOrder opens and closes it around its one query.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binding reads the forward-only reader, so the caller keeps the connection open until
		/// DataBind returns and closes the reader afterwards.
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
				// 未关闭 keeps every status except '9', and 已关闭 keeps only status '9'; both limit the
				// type to C or M.
				if(Request.QueryString["OorC"] == "未关闭")
				{
					// An empty FW1 drops the lower bound, leaving only 生产部门 <= FW2. A missing FW1
					// still passes this test, so the bounded form runs with @FW1 empty, and an
					// empty lower bound admits every value.
					if(Request.QueryString["FW1"] != "")
						dcom.CommandText = "select distinct  生产部门 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and (生产部门>=@FW1 and 生产部门<=@FW2) order by 生产部门 ASC";
					else
						dcom.CommandText = "select distinct  生产部门 from 生产控制_已审订单 where (状态<>'9') and (类型='C' or 类型='M') and 生产部门<=@FW2 order by 生产部门 ASC";
				}
				if(Request.QueryString["OorC"] == "已关闭")
				{
					if(Request.QueryString["FW1"] != "")
						dcom.CommandText = "select distinct  生产部门 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M') and (生产部门>=@FW1 and 生产部门<=@FW2) order by 生产部门 ASC";
					else
						dcom.CommandText = "select distinct  生产部门 from 生产控制_已审订单 where (状态='9') and (类型='C' or 类型='M')  and 生产部门<=@FW2 order by 生产部门 ASC";
				}
			}
			// CommandText is still empty when OorC is absent or holds neither value, so no query
			// runs and the grid stays unbound.
			if(dcom.CommandText.Length == 0)
				return;
			// Prefixing "" turns a missing query-string value into an empty string; both
			// parameters are added even when the query text names only @FW2.
			dcom.Parameters.Add("@FW1", "" + Request.QueryString["FW1"]);
			dcom.Parameters.Add("@FW2", "" + Request.QueryString["FW2"]);
			
			dcom.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader = dcom.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// With no row selected, the shared session entry is removed. Otherwise the first selected
		/// row's cells are copied, one per grid column, and passed on through the session.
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
			// A negative index means no row was found, so neither the session nor the main frame
			// is touched.
			if(iFirstSelection >= 0)
			{
				for(int iCols=0; iCols<this.DataGridPro1.theDataGrid.Columns.Count; iCols++)
					arSelected[iCols] = ((TableRow)this.DataGridPro1.theDataGrid.Items[iFirstSelection]).Cells[iCols].Text.Trim();

				Session.Add("DataGridSelection", arSelected);
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].querycomplete_main_dept");
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request here, so a visitor without a uid never reaches
				// the query.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			this.DataGridPro1.bAllowMultiSelection = false;
			// The subscription is made on every load, postbacks included, because each request
			// builds a new page object and the selection arrives on a postback.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += 
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			
			if (!IsPostBack)
			{
				ShowAllOrder();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit raises Init; otherwise
		/// querycomplete_left_dept_Init would not be attached in time for this request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "querycomplete_left_dept";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycomplete_left_dept_Init);

		}
		#endregion

		/// <summary>
		/// Clears the query pages' session keys on a first visit. The column is added on every
		/// request, and its DataField must equal the column name ShowAllOrder selects.
		/// </summary>
		private void querycomplete_left_dept_Init(object sender, EventArgs e)
		{
			string[] strA_set;
			strA_set = new string[]{"生产部门"};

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
			
			
			
		
			// The loop bound 1 equals the length of strA_set.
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
