/*
 * Lists rows from a join of 协同办公_日程安排 and 基础信息_员工编号 in a grid, and the query-string Event picks
 * one of three views: the full list, a filter taken from the session, or a keyword search. The
 * Init handler fills strShowFields and adds one bound column per field. It runs before Page_Load,
 * and every query reuses that array as its select list. Session["EventArg"] carries the filter or
 * search text and is cleared only after the query succeeds. After each bind, Edit_DataGridPro1
 * rewrites the fourth column's codes as text labels.
 */
namespace brametra.Office.ComManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	public class dailyQuery_main : System.Web.UI.Page
	{
		/// <summary>
		/// Opened directly only by the filter and search paths; ShowAll goes through DBZenberia
		/// instead.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Order matters: index 3 is the column relabelled after binding, and indices 1 and 2 are
		/// the ones converted to text in the search.
		/// </summary>
		protected string[] strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if (!IsPostBack)
			{
				ShowAll();
			}
				
			// The switch reads the query string, yet the filter and search cases clear
			// Session["Event"]; ShowAll leaves it untouched.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
						break;
					case "ShowAll":
						ShowAll();
						break;
				}
				// The script points the form back at the bare page URL, so the next postback
				// carries no Event and does not rerun the query.
				JSUtil.ExecuteBlock(this, "dailyQuery_main.action='dailyQuery_main.aspx'");
			}		
		}

		private void ShowAll()
		{

			// Fields are joined with commas, giving "select distinct 员工姓名,开始日期,结束日期,事务类型,内容";
			// distinct drops repeated rows.
			String sqlText = "select distinct " + strShowFields[0];
			for(int i=1 ; i<=strShowFields.GetUpperBound(0) ; i++)
			{
				sqlText += "," + strShowFields[i];
			}
            sqlText += "  from  协同办公_日程安排,基础信息_员工编号 ";
            sqlText += " where 基础信息_员工编号.用户帐号=协同办公_日程安排.用户帐号 order by 开始日期";
            DBZenberia db = new DBZenberia();
			// The result is stored under this table name and read back by the same name on the
			// next line.
			db.ExecuteSelectCommand(sqlText, "销售订单_地区商品");
			DataTable dataTable = db.theDataSet.Tables["销售订单_地区商品"];
			ShowDataGrid(dataTable);
            Edit_DataGridPro1();
		}
        /// <summary>
        /// Edits rendered cell text, so it must run after DataBind; any later bind restores the raw
        /// codes. Cell 3 holding "1" gets one label, and anything else, including empty text, gets
        /// the other.
        /// </summary>
        private void Edit_DataGridPro1()
        {
            for (int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j++)
            {
                if (DataGridPro1.theDataGrid.Items[j].Cells[3].Text == "1")
                {
                    DataGridPro1.theDataGrid.Items[j].Cells[3].Text = "工作事务";
                }
                else 
                {
                    DataGridPro1.theDataGrid.Items[j].Cells[3].Text = "个人事务";
                }
            }
        }
        private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}
		private void ShowFilterResult()
		{
			// Without an argument the grid keeps whatever the earlier bind left.
			if (Session["EventArg"] == null)
				return;
			System.Data.SqlClient.SqlCommand command1= new System.Data.SqlClient.SqlCommand();
			command1.Connection=sqlConnection1;
			command1.CommandText = "select " + strShowFields[0];
			for(int i=1; i<=strShowFields.GetUpperBound(0) ; i++)
			{
				command1.CommandText = command1.CommandText + "," + strShowFields[i];
			}			
            command1.CommandText += " from  协同办公_日程安排,基础信息_员工编号  where 基础信息_员工编号.用户帐号=协同办公_日程安排.用户帐号  ";
            // The returned condition is wrapped in parentheses, so any OR inside it cannot escape
            // the join condition.
            command1.CommandText = command1.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), command1) + ")";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dr1;
			// Any execution error is reported as a malformed filter string; EventArg stays set
			// because the clearing line is not reached.
			try
			{
				dr1=command1.ExecuteReader();		
			}
			catch
			{
				JSUtil.Alert(this, "筛选字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			// The reader must be bound while the connection is still open; it is closed only
			// afterwards.
			ShowDataGrid(dr1);
			dr1.Close();
			Session["EventArg"] = null;
			sqlConnection1.Close();
            Edit_DataGridPro1();
		}

		private void ShowSearchResult()
		{
			if (Session["EventArg"] == null)
				return;
			System.Data.SqlClient.SqlCommand command1= new System.Data.SqlClient.SqlCommand();
			command1.Connection=sqlConnection1;
			command1.CommandText = "select " + strShowFields[0];
			for(int i=1 ; i<=strShowFields.GetUpperBound(0) ; i++)
			{
				command1.CommandText = command1.CommandText + "," + strShowFields[i];
			}			
            command1.CommandText += " from  协同办公_日程安排,基础信息_员工编号  where 基础信息_员工编号.用户帐号=协同办公_日程安排.用户帐号  ";
			command1.CommandText += " and ( ";
			// The same parameter is matched as a substring against name, content, and both dates,
			// which are converted with style 120 into 19-character text so that partial date
			// strings can match.
			command1.CommandText += strShowFields[0] +" like '%' + @EventArg + '%' or ";
            command1.CommandText += "convert(nvarchar(19)," + strShowFields[1] + ",120) like '%' + @EventArg + '%' or ";
            command1.CommandText += "convert(nvarchar(19)," + strShowFields[2] + ",120) like '%' + @EventArg + '%' or ";
            // For the type column only the exact texts "1" and "0" add a literal label match; any
            // other search text adds no type clause.
            if (Session["EventArg"].ToString() == "1")
            {
                command1.CommandText += strShowFields[3] + " like '%工作事务%' or ";
            }
            else if (Session["EventArg"].ToString() == "0")
            {
                command1.CommandText += strShowFields[3] + " like '%个人事务%' or ";
            }
            command1.CommandText += strShowFields[4] + " like '%' + @EventArg + '%' )";
            command1.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = Session["EventArg"].ToString();
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dr1;
			try
			{
				dr1=command1.ExecuteReader();
			}
			catch
			{
				JSUtil.Alert(this, "搜索字符串格式错误！");
				sqlConnection1.Close();
				return;
			}
			ShowDataGrid(dr1);
			dr1.Close();
			sqlConnection1.Close();
			Session["EventArg"]=null;
            Edit_DataGridPro1();
		}

		/// <summary>
		/// Reader overload of ShowDataGrid, used by the filter and search paths.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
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
            this.Init += new System.EventHandler(this.dailyQuery_main_Init);

		}
		#endregion

        /// <summary>
        /// Runs during Init, before Page_Load, so strShowFields exists before any query uses it;
        /// the width string holds one entry per field.
        /// </summary>
        private void dailyQuery_main_Init(object sender, System.EventArgs e)
        {
            DataGridPro1.bAllowSelection = false;
            DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            DataGridPro1.szColumnsWidth = "100,100,100,100,100";
            strShowFields = new string[5];
            strShowFields[0] = "员工姓名";
            strShowFields[1] = "开始日期";
            strShowFields[2] = "结束日期";
            strShowFields[3] = "事务类型";
            strShowFields[4] = "内容";
            // Header and data field share each name, so grid column i always shows
            // strShowFields[i].
            for (int i = 0; i <= strShowFields.GetUpperBound(0); i++)
            {
                System.Web.UI.WebControls.BoundColumn Column = new System.Web.UI.WebControls.BoundColumn();
                Column.HeaderText = strShowFields[i];
                Column.DataField = strShowFields[i];
                DataGridPro1.theDataGrid.Columns.Add(Column);
            }
        }
   }
}
