/*
 * Shows the tools assigned to one process step. Init fills the static column list and the grid
 * columns. ShowAll queries 工艺路线_工具编号 for the tools linked to the step through 工艺路线_工序工具 and binds
 * a live reader to the grid.
 */
namespace brametra.ProductData.Item
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using brametra;
    using brametra.CustomControl;
    /// <summary>
    /// item_art_tool_left 的摘要说明。
    /// </summary>
    public class item_art_tool_left : System.Web.UI.Page
    {		
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Static, so all requests share one array; each Init reassigns it with the same five
        /// names.
        /// </summary>
        protected static string[] strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( this.Session["uid"] == null || this.Session["uid"].ToString() == "")
			{ 
				// 当客户端导航到一个非授权的网页，重定向到等待授权窗口
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}
			if (this.Page.IsPostBack)
			{
				// Postbacks take the step key from Session["Selection"].
				this.ShowAll(this.Session["Selection"].ToString());
			}
			else
			{				
				// An empty key is sent as DBNull, and 相关工序 = NULL matches no rows, so the first
				// view shows an empty grid.
				this.ShowAll("");		
			}
		}		
		
		#region 显示对应的物料工艺工具
		private void ShowAll(string ID)
		{
			SqlCommand Comm1 = new SqlCommand();
			Comm1.Connection = this.sqlConnection1;

			// The connection must stay open while DataBind reads the reader; it is closed only
			// after binding.
			this.sqlConnection1.Open();

			//查询对应的工序工具
            Comm1.CommandText = "select " + strs[0];
            for (int i=1; i<=strs.GetUpperBound(0); i++)
                Comm1.CommandText += "," + strs[i];
            Comm1.CommandText += "   from 工艺路线_工具编号 where 工具编号 in (select 工具编号 from 工艺路线_工序工具  where 相关工序=@ID)";
            Comm1.Parameters.Add(new SqlParameter("@ID", ID == null || ID == "" ? (object)DBNull.Value : ID));
			SqlDataReader dataReader1 = Comm1.ExecuteReader();
			this.ShowDataGrid(dataReader1);
			dataReader1.Close();
			this.sqlConnection1.Close();			
		}
		private void ShowDataGrid (System.Data.SqlClient.SqlDataReader dataReader)
		{
			this.DataGridPro1.DataSource = dataReader;
			this.DataGridPro1.DataBind();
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
			this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new EventHandler(item_art_tool_left_Init);

		}
		#endregion
		private void item_art_tool_left_Init(object sender, EventArgs e)
		{
            this.DataGridPro1.bAllowSelection = false;
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;


			strs = new string[5];
			strs[0] = "工具编号";
			strs[1] = "工具名称";
			strs[2] = "工具规格";
			strs[3] = "工具分类";
			strs[4] = "备注";

			for (int i=0; i<=strs.GetUpperBound(0); i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strs[i];
				bc.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
