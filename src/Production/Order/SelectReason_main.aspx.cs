/*
 * Lists reason codes with their descriptions in a DataGridPro and returns the double-clicked row
 * through the session. The Init handler adds the two bound columns and the double-click handler
 * before Page_Load binds any rows. Load shows every code on the first request. It then acts on a
 * one-shot Session["Event"]: "ShowAll" rebinds everything and "Search" filters by
 * Session["EventArg"].
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	public class SelectReason_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// Shared by both query methods. Each one opens it just before executing and closes it
        /// after binding, so it stays closed between calls.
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
			SqlDataReader dreader;

			SqlCommand SqlQuery = new SqlCommand();
			SqlQuery.Connection = sqlConnection1;

			SqlQuery.CommandText = SqlQuery.CommandText+"select 原因码,说明 from 基础信息_原因码表 ";

			sqlConnection1.Open();
			dreader = SqlQuery.ExecuteReader();
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
			// DataBind has already read every row from the reader, so the reader can be closed,
			// and then the connection.
			dreader.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region 窗体加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			//页面初始化
			if(!IsPostBack)
			{
				ShowAll();	//详细信息

			}
			//用户按钮时间控制
			if(Session["Event"]!=null)
			{
				// Each case clears the entry before querying, so it is handled once, and any other
				// value is left in the session. On a first request with "ShowAll" pending, the
				// grid is bound twice.
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"]=null;
						ShowAll();
						break;
					case "Search":
						Session["Event"]=null;
						ShowSearchResult();
						break;
				}
			}
			return;
		}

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
			this.Init += new System.EventHandler(this.SelectReason_main_Init);
		}
		#endregion

        private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            string[] SelectedReason = new string[2];
            // Cells 0 and 1 hold the code and the description, in the order the Init handler adds
            // the columns.
            SelectedReason[0] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.ToString().Trim();
            SelectedReason[1] = this.DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.ToString().Trim();
            Session.Add("mySelectedReason", SelectedReason);

            //提交参数到父页面
            String js = "window.returnValue=\"SubmitForm\"";
            JSUtil.ExecuteBlock(this, js);
            JSUtil.CloseWindow(this);
        }
		//按指定条件搜索
		private void ShowSearchResult()
		{
			SqlCommand SqlQuery = new SqlCommand();
			SqlQuery.Connection = sqlConnection1;

			SqlQuery.CommandText = "select 原因码,说明  from  基础信息_原因码表 ";
			// Both columns are matched as substrings of the same parameter, so the search text
			// goes in as data, not as SQL.
			SqlQuery.CommandText = SqlQuery.CommandText + "where 原因码 like '%' + @EventArg + '%' ";
			SqlQuery.CommandText = SqlQuery.CommandText + "or 说明 like '%' + @EventArg + '%' "; 
			// The stored text has each single quote doubled. Replacing "''" with "'" restores it,
			// so a''b is sent as a'b. Session["EventArg"] must be set whenever Event is "Search".
			SqlQuery.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString().Replace("''", "'")));

			sqlConnection1.Open();
			SqlDataReader dr = SqlQuery.ExecuteReader();
			ShowDataGrid(dr);
			dr.Close();
			sqlConnection1.Close();
		}

        private void SelectReason_main_Init(object sender, System.EventArgs e)
        {
            // Init runs before Load, so the handler and the columns exist by the time Page_Load
            // binds rows.
            this.DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
            System.Web.UI.WebControls.BoundColumn colColumn;
            string[] columnNames = { "原因码", "说明"};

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
            for (int i = 0; i < 2; i++)
            {
                colColumn = new System.Web.UI.WebControls.BoundColumn();
                colColumn.HeaderText = columnNames[i];
                colColumn.DataField = columnNames[i];
                DataGridPro1.theDataGrid.Columns.Add((DataGridColumn)colColumn);
            }
        }
		#endregion
	}
}
