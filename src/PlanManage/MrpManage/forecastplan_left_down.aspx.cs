/*
 * Binds the same header row and twelve month rows as a horizontal DataList, but leaves the past
 * and plan cells empty. On each load the material ID in session is copied into view state. The
 * list is bound only on the first request, and an item command selects the clicked item and binds
 * the list again. CreatTable reads the forecast rows for the ID and works out the month of each
 * row from last year, but it stores nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.PlanManage.MrpManage
{
	/// <summary>
	/// forecastplan_left_down 的摘要说明。
	/// </summary>
	public class forecastplan_left_down : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.DataList DataList1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This sets a fixed material ID only when none has been selected, so the null check below always passes.
			if(Session["mrpForecastID"]==null)
			{
				Session.Add("mrpForecastID","20010-90010");
			}
			// 在此处放置用户代码以初始化页面
			if(Session["mrpForecastID"]!=null)
			{
				// CreatTable reads the ID from view state, not from session.
				this.ViewState.Add("mrpForecastID",Session["mrpForecastID"].ToString().Trim());
			}
			// Binding only on the first request lets the DataList rebuild its items from view
			// state on postbacks, so item commands can still be raised.
			if(!IsPostBack)
			{
				InitDataList();
			}

			string aa=DataList1.Controls.Count.ToString();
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
			this.DataList1.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.DataList1_ItemCommand);
			this.DataList1.SelectedIndexChanged += new System.EventHandler(this.DataList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion

		/// <summary>
		/// 初始化数据表
		/// </summary>
		private void InitDataList()
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("Month",Type.GetType("System.String"));
			dt.Columns.Add("Past",Type.GetType("System.String"));
			dt.Columns.Add("Now",Type.GetType("System.String"));

			// Row 0 is the header. Rows 1 to 12 set only Month, so Past and Now stay DBNull and
			// show empty.
			dt.Rows.Add(new object[]{"月份","去年用量","计划量"});
			for(int i=1;i<=12;i++)
			{
				DataRow dr=dt.NewRow();
				dr["Month"]=i.ToString();
				dt.Rows.Add(dr);
			}
			DataList1.RepeatDirection=RepeatDirection.Horizontal;
			DataList1.DataSource=dt;
			DataList1.DataBind();
		}
		/// <summary>
		/// 填充表格
		/// </summary>
		private void CreatTable()
		{
			if(this.ViewState["mrpForecastID"]==null)
			{
				JSUtil.Alert(this,"没有得到物料编号,请重新输入");
				return;
			}
			theSqlConnection.Open();
			String sql=" SELECT  产品配制, 需求数量, 需求日期 FROM 计划管理_MRP预测  Where 物料编号= @mrpForecastID";
			SqlCommand theSqlSelectCommand=new SqlCommand(sql,theSqlConnection);
			theSqlSelectCommand.Parameters.Add(new SqlParameter("@mrpForecastID",this.ViewState["mrpForecastID"].ToString().Trim()));
			// SequentialAccess requires columns to be read in select order. The loop reads only
			// 需求日期, the last column.
			SqlDataReader dr = theSqlSelectCommand.ExecuteReader(CommandBehavior.SequentialAccess);
			while(dr.Read())
			{
				// Only rows dated last year pass this check. Their month goes into a local that is
				// discarded after each row.
				if(DateTime.Parse(dr["需求日期"].ToString()).Year == (System.DateTime.Today.Year-1))
				{
					int move=DateTime.Parse(dr["需求日期"].ToString()).Month;

				}
			}

		}
		
		private void DataList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			JSUtil.Alert(this,"change");
		}

		public void DataList1_ItemCommand(object source,System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			// Setting SelectedIndex before binding again makes the new items mark the clicked
			// position as selected.
			DataList1.SelectedIndex=e.Item.ItemIndex;
			InitDataList();
		}

	}
}
