/*
 * Lists suppliers with number, name and status in a DataGridPro and returns the double-clicked
 * supplier's number and name through Session["ArrDepartment"]. The Init handler adds three bound
 * columns and the double-click handler before Load binds. Load shows every supplier on the first
 * request and then handles a one-shot Session["Event"] of "ShowAll" or "Search". Each query opens
 * the shared connection, binds the reader and closes both.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	public class select_vender_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Used by both query methods, opened just before each query and closed right after
        /// binding.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 绑定数据
		//绑定数据
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource	= dreader;
			DataGridPro1.DataBind();
		}
		private void ShowAll()
		{
			SqlCommand SqlQuery = new SqlCommand();
			SqlQuery.CommandText = "SELECT 供应商编号,供应商名称,状态  FROM 基础信息_供应商档案 ";
			SqlQuery.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr = SqlQuery.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		//按指顶条件搜索单据
		private void ShowSearchResult()
		{
			SqlCommand SqlQuery = new SqlCommand();
			SqlQuery.Connection = sqlConnection1;
			SqlQuery.CommandText = "select 供应商编号,供应商名称,状态  from  基础信息_供应商档案 ";
			// Besides the three shown columns, 仓库编号 is also matched, so a row can appear because
			// of text not visible in the grid.
			SqlQuery.CommandText = SqlQuery.CommandText + "where 仓库编号 like '%' + @EventArg + '%' "; 
			SqlQuery.CommandText = SqlQuery.CommandText + "or 供应商编号 like '%' + @EventArg + '%' or  供应商名称 like '%' + @EventArg + '%' or 状态 like '%' + @EventArg + '%' " ;
			// Undoes the doubled single quotes in the stored search text: a''b is sent as a'b.
			SqlQuery.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString().Replace("''", "'")));
			sqlConnection1.Open();
			SqlDataReader dr = SqlQuery.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//页面初始化
			if(!IsPostBack)
			{
				// Three widths, one for each column added in Init, set before the first bind.
				DataGridPro1.szColumnsWidth = "80,300,30";
				ShowAll();
			}
			//用户按钮时间控制
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						// The entry is cleared after the query, so it is acted on once.
						ShowAll();Session["Event"]=null;break;
					case "Search":
						ShowSearchResult();Session["Event"]=null;break;
				}
			}
		}
		#endregion
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.select_vender_main_Init);
		}
		#endregion

        private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string[] arrDepartment = new string[2];
            // Cells 0 and 1 are the supplier number and name; status is not returned. The pair is
            // stored under the key ArrDepartment.
            arrDepartment[0] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
            arrDepartment[1] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
            Session.Add("ArrDepartment", arrDepartment);

            //提交参数到父页面
            String js = "window.returnValue=\"SubmitForm\"";
            JSUtil.ExecuteBlock(this, js);
            JSUtil.CloseWindow(this);
        }

        private void select_vender_main_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
            System.Web.UI.WebControls.BoundColumn colColumn;
            string[] columnNames = { "供应商编号", "供应商名称", "状态" };

            //页面初始化 
            if (IsPostBack == false)
            {
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
                DataGridPro1.Align = DataGridPro.GridAlign.Full;
            }

            //添加一列
            for (int i = 0; i < 3; i++)
            {
                colColumn = new System.Web.UI.WebControls.BoundColumn();
                colColumn.HeaderText = columnNames[i];
                colColumn.DataField = columnNames[i];
                DataGridPro1.theDataGrid.Columns.Add((DataGridColumn)colColumn);
            }
        }

	}
}
