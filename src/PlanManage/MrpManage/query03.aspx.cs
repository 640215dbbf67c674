/*
 * Shows planning orders looked up either by an order number or by a material number; the mode
 * comes from a title value that another page leaves in session. On every request, query03_Init
 * builds the bound columns of both grids. On the first load, FirstBind binds an empty table so
 * grid 1 shows only its headers. When the session title holds one of the two known titles,
 * Page_Load shows the matching grid and fields and copies the key into TextBox1. BindPro1, or
 * FillBox followed by BindPro2, then calls a stored procedure keyed by TextBox1, sets each row's
 * 状态 and binds the result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MrpManage
{
	public class query03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox txtUite;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtPre;
		protected System.Web.UI.WebControls.TextBox txtNow;
		protected System.Web.UI.WebControls.TextBox txtMethod;
		protected brametra.CustomControl.DataGridPro DataGridPro2;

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
			this.Init += new System.EventHandler(this.query03_Init);

		}
		#endregion
		//页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The header-only table is bound only on the first request; a session title set by the
			// calling page still replaces it further down in the same Page_Load.
			if(!IsPostBack)
			{
				//首次绑定数据
				FirstBind();
				
			}
			//如果是按'订单生成的制令单'找的
			if((Session["query03_title"] != null) && Session["query03_title"].Equals("订单号码"))
			{
				DataGridPro1.Visible = true;
				DataGridPro2.Visible = false;
				Label1.Text = "订单号码";
				Label3.Visible = Label4.Visible = Label5.Visible = Label6.Visible = Label7.Visible = false;
				txtMethod.Visible = txtNow.Visible = txtPre.Visible = txtType.Visible = txtUite.Visible = false;
				// query03_ForecastNo must be in session whenever the title is 订单号码, or ToString
				// throws a NullReferenceException.
				TextBox1.Text = Session["query03_ForecastNo"].ToString();
				// Removing the title also keeps the 物料编号 branch below from running on this
				// request, and later postbacks skip both branches until a page sets the title
				// again.
				Session.Remove("query03_title");
				//显示
				BindPro1();
				

			}
			//如果是按照物料来找的制令单
			if((Session["query03_title"] != null) && Session["query03_title"].Equals("物料编号"))
			{
				DataGridPro1.Visible = false;
				DataGridPro2.Visible = true;
				Label3.Visible = Label4.Visible = Label5.Visible = Label6.Visible = Label7.Visible = true;
				txtMethod.Visible = txtNow.Visible = txtPre.Visible = txtType.Visible = txtUite.Visible = true;
				Label1.Text = "物料编号";
				// query03_MaterId must be in session whenever the title is 物料编号, or ToString
				// throws a NullReferenceException.
				TextBox1.Text = Session["query03_MaterId"].ToString();
				Session.Remove("query03_title");
				//填充文本框
				FillBox();
				//显示
				BindPro2();
				
			}
		}
		//首次装入数据
		private void FirstBind()
		{
			//设置第一个DataGridPro的参数
			DataTable dtable = new DataTable();
			// These names must match the DataField values set in query03_Init, because each bound
			// column looks up its field by name when the grid binds.
			string[] names = { "行号","物料编号","类型","审核单号","审核行号","令单形态","供需日期","审核日期","令单余量","重规划日","重规划量","净需求量","令单原量","状态"};					
			foreach(string name in names)
			{
				dtable.Columns.Add(name,typeof(string));			
			}
			//绑定DataGridPro1
			DataGridPro1.DataSource = dtable;
			DataGridPro1.DataBind();
		}
		//数据绑定
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//这是令单形态
			TableCell cell = e.Item.Cells[5];
			//这是审核日期
			TableCell cell1 = e.Item.Cells[7];//审核日期
			//这是重规划日
			TableCell cell2 = e.Item.Cells[9];
			if (e.Item.ItemType == ListItemType.Header || cell.Text.ToUpper().StartsWith("<INPUT"))
			{
				return;
			}
			System.DateTime date1 = DateTime.Parse(cell1.Text);
			System.DateTime date2 = DateTime.Parse(cell2.Text);

			switch (cell.Text)
			{
				//如果是规划供给
				case "规划供给":
                    if (date1.CompareTo(DateTime.Today) < 0)
                        e.Item.Cells[13].Text = "逾期";
                    if (date1.CompareTo(DateTime.Today) == 0)
                        e.Item.Cells[13].Text = "审核日";
					break;

				case "核发制令":
                    if (date1.CompareTo(DateTime.Today) < 0)
                        e.Item.Cells[13].Text = "逾期";
                    if (date1.CompareTo(DateTime.Today) == 0)
                        e.Item.Cells[13].Text = "审核日";
					break;
			}
		}
		/// <summary>
		/// 填充
		/// </summary>
		private void FillBox()
		{
			// Fills the material fields from pr_query0301, keyed by TextBox1 trimmed and sent as a
			// varchar of up to 20 characters. If the call fails, it shows the exception text in an
			// alert and returns.
			SqlConnection cnsql = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			cnsql.Open();
			string str = "[pr_query0301]";
			SqlCommand cmd = new SqlCommand(str,cnsql);
			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter param = cmd.Parameters.Add("@id",SqlDbType.VarChar,20);
			param.Value = TextBox1.Text.Trim();
			SqlDataReader dataReader;
			try
			{
				dataReader = cmd.ExecuteReader();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,exp.ToString());
				return;
			}
			// Only the first returned row is read; when the procedure returns no rows, the text
			// boxes keep whatever they already held.
			if(dataReader.Read())
			{
				txtMethod.Text = dataReader["批量原则"].ToString();
				txtNow.Text = dataReader["现有量"].ToString();
				txtPre.Text = dataReader["MRP提前期"].ToString();
				txtType.Text = dataReader["现有量"].ToString();
				txtUite.Text = dataReader["物料单位"].ToString();
			}
				
			else
			{
				cnsql.Close();
				return ;
			}
			
			cnsql.Close();
		}
		//绑定DataGridPro1
		private void BindPro1()
		{
			// Runs pr_query0101 with TextBox1 as @no, a varchar of up to 9 characters, then
			// rewrites each row's 状态 before binding the table to grid 1.
			SqlConnection cnsql = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataAdapter adapter = new SqlDataAdapter();
			DataTable dtset = new DataTable();
			cnsql.Open();
			string str = "[pr_query0101]";
			SqlCommand cmd = new SqlCommand(str,cnsql);
			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter param = cmd.Parameters.Add("@no",SqlDbType.VarChar,9);
			param.Value = TextBox1.Text.Trim();
			adapter.SelectCommand = cmd;
			try
			{
				// If the fill fails, the connection is closed and grid 1 keeps its earlier
				// binding; no message is shown.
				adapter.Fill(dtset);
			}
			catch
			{
				cnsql.Close();
				return;
			}

			System.DateTime date1,date2;
			decimal dec1,dec2;
			// A null 审核日期 becomes 1900-01-01, which counts as overdue for 规划供给 and 核发制令. 令单余量 and
			// 重规划量 must hold numbers, because decimal.Parse throws on the text of a DBNull.
			foreach(DataRow dr in dtset.Rows)
			{
				//审核日期
				date1 = dr["审核日期"].GetType() == typeof(System.DBNull)
					? new System.DateTime(1900,1,1) : System.DateTime.Parse(dr["审核日期"].ToString());
				//重规划日
				date2 = dr["重规划日"].GetType() == typeof(System.DBNull)
					? new System.DateTime(1900,1,1) : System.DateTime.Parse(dr["重规划日"].ToString());
				//余量
				dec1 = decimal.Parse(dr["令单余量"].ToString());
				//重规划量
				dec2 = decimal.Parse(dr["重规划量"].ToString());
				// Any row dated today gets 审核日 first, and the switch below can then override it.
				// The comparison is exact against midnight, so a 审核日期 that carries a time of day
				// today compares later and gets neither status.
				if(date1.CompareTo(System.DateTime.Today) == 0)
					dr["状态"] = "审核日";
				// Example: a 规划供给 row dated yesterday becomes 逾期, one dated tomorrow keeps the
				// procedure's 状态, and a 核发需求 row with 令单余量 50 and 重规划量 30 becomes 减少.
				switch(dr["令单形态"].ToString())
				{
					case "规划供给":
						if(date1.CompareTo(System.DateTime.Today) <0)
							dr["状态"] = "逾期";
						break;
					case "核发制令":
						if(date1.CompareTo(System.DateTime.Today) <0)
							dr["状态"] = "逾期";
						break;
					case "核发需求":
						// A 令单余量 of 0 never yields 减少, even when 重规划量 is below it.
						if(dec1 != 0 && dec1 > dec2)
							dr["状态"] = "减少";
						break;
				}//switch
			}
			DataGridPro1.DataSource = dtset;
			DataGridPro1.DataBind();
			cnsql.Close();
		}
		//绑定DataGridPro2
		private void BindPro2()
		{
			// Applies the same status rules as BindPro1 to the rows of pr_query0302, keyed by
			// TextBox1 as @id (a varchar of up to 20 characters), and binds the result to grid 2.
			SqlConnection cnsql = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataAdapter adapter = new SqlDataAdapter();
			DataTable dtset = new DataTable();
			cnsql.Open();
			string str = "[pr_query0302]";
			SqlCommand cmd = new SqlCommand(str,cnsql);
			cmd.CommandType = CommandType.StoredProcedure;
			SqlParameter param = cmd.Parameters.Add("@id",SqlDbType.VarChar,20);
			param.Value = TextBox1.Text.Trim();
			adapter.SelectCommand = cmd;
			try
			{
				adapter.Fill(dtset);
			}
			catch
			{
				cnsql.Close();
				return;
			}

			System.DateTime date1,date2;
			decimal dec1,dec2;
			foreach(DataRow dr in dtset.Rows)
			{
				//审核日期
				date1 = dr["审核日期"].GetType() == typeof(System.DBNull)
					? new System.DateTime(1900,1,1) : System.DateTime.Parse(dr["审核日期"].ToString());
				date2 = dr["重规划日"].GetType() == typeof(System.DBNull)
					? new System.DateTime(1900,1,1) : System.DateTime.Parse(dr["重规划日"].ToString());
				//余量
				dec1 = decimal.Parse(dr["令单余量"].ToString());
				//重规划量
				dec2 = decimal.Parse(dr["重规划量"].ToString());
				if(date1.CompareTo(System.DateTime.Today) == 0)
					dr["状态"] = "审核日";
				switch(dr["令单形态"].ToString())
				{
					case "规划供给":
						if(date1.CompareTo(System.DateTime.Today) <0)
							dr["状态"] = "逾期";
						break;
					case "核发制令":
						if(date1.CompareTo(System.DateTime.Today) <0)
							dr["状态"] = "逾期";
						break;
					case "核发需求":
						if(dec1 != 0 && dec1 > dec2)
							dr["状态"] = "减少";
						break;
				}//switch
			}
			DataGridPro2.DataSource = dtset;
			DataGridPro2.DataBind();
			cnsql.Close();
		}

		/// <summary>
		/// Runs during Init, before Page_Load, on every request. The columns are therefore in place
		/// before any binding on both first loads and postbacks.
		/// </summary>
		private void query03_Init(object sender, System.EventArgs e)
		{
			// Row selection is turned off on both grids, so they only display data.
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.bAllowMultiSelection = false;

			DataGridPro2.bAllowSelection = false;
			DataGridPro2.bAllowMultiSelection = false;

			//dataGridPro1
			BoundColumn objCol;
			// Each header doubles as the DataField, so pr_query0101 and FirstBind's table must
			// supply columns with exactly these names.
			string[] myColumns = {"行号","物料编号","类型","审核单号",
									 	 "审核行号","令单形态","供需日期",
										"审核日期","令单余量","重规划日",
										"重规划量","净需求量","令单原量","状态"};
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Bottom;
			for (int i = 0; i <= myColumns.GetUpperBound(0); i++)
			{
				objCol = new BoundColumn();
				objCol.HeaderText = myColumns[i];
				objCol.DataField = myColumns[i];
				DataGridPro1.theDataGrid.Columns.Add(objCol);
			}
			//dataGridPro2
			string[] myColumns1 = {"供需日期","审核日期","销售单号","行号","审核单号",
									 	  "行号","状态","令单形态","令单原量",
										 "令单余量","重规划日","重规划量"};
			DataGridPro2.Top = 50;
			DataGridPro2.Height = 0;
			DataGridPro2.Align = CustomControl.DataGridPro.GridAlign.Bottom;
			// Columns are added in array order, and each header text is also the field read from
			// pr_query0302's result.
			for (int i = 0; i <= myColumns1.GetUpperBound(0); i++)
			{
				objCol = new BoundColumn();
				objCol.HeaderText = myColumns1[i];
				objCol.DataField = myColumns1[i];
				DataGridPro2.theDataGrid.Columns.Add(objCol);
			}

		}
}
}
