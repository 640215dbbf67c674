/*
 * Lists distinct production order numbers of unreviewed orders of type M or C and returns the
 * double-clicked one through Session["ProductionID"]. The Init handler adds the single bound
 * column and the double-click handler. Load fills the grid on the first request and then reacts to
 * a one-shot Session["Event"] of "ShowAll" or "Search". Each query opens the shared connection,
 * binds its reader and closes both.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	public class Select_ProductionID_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region 绑定数据
		//绑定数据
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource	= dreader;
			DataGridPro1.DataBind();
		}
		//按未审单据表查询
		private void ShowAll()
		{
			SqlCommand SqlQuery = new SqlCommand();
            // DISTINCT leaves one row per order number even when several rows share it.
            SqlQuery.CommandText = "SELECT DISTINCT 生产订单号  FROM 生产控制_未审订单 where (类型='M' OR  类型='C') ORDER BY 生产订单号 ASC";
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
            SqlQuery.CommandText = "select distinct 生产订单号  from  生产控制_未审订单 ";
            // The parentheses keep the LIKE match applied to both types. Without them AND binds
            // first, and every type M row would be returned whatever the search text.
            SqlQuery.CommandText = SqlQuery.CommandText + "where (类型='M' OR  类型='C') and\t生产订单号 like '%' + @EventArg + '%' ORDER BY 生产订单号 ASC";
            // Undoes the quote doubling done when the search text was stored, so a''b is sent as
            // a'b.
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
				// Set on the first request only, before the first bind.
				DataGridPro1.szColumnsWidth = "80,30";
				ShowAll();
			}
			//用户按钮时间控制
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						// The entry is cleared after the query runs, so it is consumed by the
						// first request that sees it.
						ShowAll();Session["Event"]=null;break;
					case "Search":
						ShowSearchResult();Session["Event"]=null;break;
				}
			}
		}

        private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string szProductID;

            // Column 0 is the only column, the order number.
            szProductID = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();

            Session.Add("ProductionID", szProductID);

            //提交参数到父页面
            String js = "window.returnValue=\"SubmitForm\"";
            JSUtil.ExecuteBlock(this, js);
            JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.Select_ProductionID_main_Init);
		}
		#endregion

        private void Select_ProductionID_main_Init(object sender, System.EventArgs e)
        {
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
            System.Web.UI.WebControls.BoundColumn colColumn;
            string[] columnNames = { "生产订单号" };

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
            {
                // Added on every request, postbacks included. Its DataField must equal the
                // selected column name 生产订单号.
                colColumn = new System.Web.UI.WebControls.BoundColumn();
                colColumn.HeaderText = columnNames[0];
                colColumn.DataField = columnNames[0];
                DataGridPro1.theDataGrid.Columns.Add((DataGridColumn)colColumn);
            }
        }
       
	}
}
