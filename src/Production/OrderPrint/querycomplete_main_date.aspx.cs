/*
 * Shows the approved type C or M orders whose planned completion date (预完工日) equals the first
 * value of Session["DataGridSelection"], with the material name joined in from the material
 * master. Load keeps OorC in view state and moves the selection out of the session so it is used
 * once. It then calls ShowData, which builds the query and passes the reader to ShowDataGrid.
 * ShowDataGrid appends a computed 未完工数量 column, binds, and then rewrites each row's closing date
 * and fills that column. The cell indexes it uses rely on the nine columns Init defines.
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
	/// querycomplete_main_date 的摘要说明。
	/// </summary>
	public class querycomplete_main_date : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Called once per request by ShowData, with an open reader.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dread)
		{
			this.DataGridPro1.DataSource = dread;
			BoundColumn column2=new BoundColumn();
			column2.HeaderText="未完工数量";
			column2.Visible =true;
			// Index 9 is just past the nine bound columns Init adds, so the computed column comes
			// last. It has no DataField, and the loop below sets its text after binding.
			DataGridPro1.theDataGrid.Columns.AddAt(9,column2);

			this.DataGridPro1.DataBind();
			
			// For each row, cell 9 becomes 生产数量 (cell 7) minus 完工数量 (cell 8) as floats; for
			// example, 120 and 45.5 give 74.5.
			for(int i=0; i<this.DataGridPro1.theDataGrid.Items.Count; i++)
			{	
					// A 关闭日期 cell reading exactly 1900-1-1 0:00:00 is blanked. Any other text is
					// parsed and shown as a short date.
					if (((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.Trim()=="1900-1-1 0:00:00")
					{((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[6].Text =""; }

					else { ((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[6].Text = DateTime.Parse(((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[6].Text.Trim()).ToShortDateString(); }
				    
				    ((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[9].Text =Convert.ToString(float.Parse(((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[7].Text.Trim())-float.Parse(((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[8].Text.Trim()));

			}
		}
		private void ShowData(String[] ArrDate)
		{
			SqlCommand dcomm = new SqlCommand();
			
			// Without OC in view state, the query text and the @Date parameter are both left
			// unset.
			if (ViewState["OC"] !=null)
			{
				if(ViewState["OC"].ToString()=="未关闭")
				{dcomm.CommandText = "select ys.物料编号,jb.物料名称,ys.销售订单号,ys.销售订单行号,ys.生产订单号,ys.行号,ys.关闭日期,ys.生产数量,ys.完工数量 " 
					+ "from 生产控制_已审订单 ys,物料档案_基本档案 jb where (ys.状态<>'9') and (ys.类型='C' or ys.类型='M') and ys.预完工日=@Date and ys.物料编号=jb.物料编号  " 
					+ "order by ys.预完工日 ASC" ;}
				if(ViewState["OC"].ToString()=="已关闭")
				{dcomm.CommandText = "select ys.物料编号,jb.物料名称,ys.销售订单号,ys.销售订单行号,ys.生产订单号,ys.行号,ys.关闭日期,ys.生产数量,ys.完工数量 " 
					+ "from 生产控制_已审订单 ys,物料档案_基本档案 jb where (ys.状态='9') and (ys.类型='C' or ys.类型='M') and ys.预完工日=@Date and ys.物料编号=jb.物料编号  " 
					+ "order by ys.预完工日 ASC" ;}
				// @Date is the first element of the selection array, parsed to a DateTime so the
				// match is on the date value.
				dcomm.Parameters.Add("@Date", DateTime.Parse(ArrDate[0]));
			}
			
			dcomm.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dread = dcomm.ExecuteReader();
			ShowDataGrid(dread);
			dread.Close();
			// The reader is closed before the connection.
			sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			// Rows here are display-only, so selection is switched off.
			DataGridPro1.bAllowSelection = false;

		// ShowData reads the open or closed choice from view state, not from the request.
		if (Request["OorC"] !=null)
			ViewState.Add("OC",Request["OorC"]);
			
		// The selection is copied to ViewState["KeyWord"] and removed from the session. A later
		// request without a new selection therefore skips ShowData.
		if(Session["DataGridSelection"] != null)
			{
				ViewState.Add("KeyWord", Session["DataGridSelection"]);
				String[] ArrMainControl = (String[])ViewState["KeyWord"];
				Session.Remove("DataGridSelection");
			
				ShowData(ArrMainControl);
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent attaches querycomplete_main_date_Init before base.OnInit raises
			// Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ID = "querycomplete_main_date";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querycomplete_main_date_Init);


		}
		#endregion

		/// <summary>
		/// The order of strA_set fixes the cell indexes ShowDataGrid uses (6 关闭日期, 7 生产数量, 8 完工数量).
		/// It must follow the query's select list.
		/// </summary>
		private void querycomplete_main_date_Init(object sender, EventArgs e)
		{
			string[] strA_set;
			strA_set = new string[]{"物料编号","物料名称","销售订单号","销售订单行号","生产订单号","行号","关闭日期","生产数量","完工数量"};

			if(!this.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				// Nine widths, one per bound column in strA_set order.
				this.DataGridPro1.szColumnsWidth = "75,200,85,75,70,40,70,70,70";
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}
			
			
			
		
			// The bound 9 equals strA_set's length and places the computed column at index 9.
			for(int iIndex=0; iIndex<9;iIndex++)
			{
				BoundColumn column = new BoundColumn();
			
				column.HeaderText = strA_set[iIndex];
				column.DataField = strA_set[iIndex];
			
				this.DataGridPro1.theDataGrid.Columns.Add(column);
			}


		}
	}
}
