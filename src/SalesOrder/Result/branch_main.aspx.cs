/*
 * Lists department numbers and names in a single-select grid, showing either all rows or rows
 * matching a search term. Refresh and search requests arrive through Session["Event"], with the
 * term in Session["EventArg"], and each event is cleared once handled. Selecting a row stores its
 * department number in Session["Selection"] and resubmits the top frame. Double-clicking stores it
 * under strDepartmentID, sets the window's return value and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Result
{
	public class branch_main : System.Web.UI.Page
	{
		/// <summary>
		/// Column names shared by both query builders and the grid's bound columns; filled in the
		/// Init handler on every request.
		/// </summary>
		protected String[]  strs;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>  
		/// 显示search的结果
		/// </summary>
		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 =new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			// Selects every column in strs and then ORs one LIKE test per column, so with the two
			// names set in Init a row matches when either column contains the term.
			sqlCommand1.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strs[i];
			}
			sqlCommand1.CommandText+="  from 基础信息_部门编号 where "+strs[0]+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+="  or "+strs[i]+" like @EventArg";
			}
			// The term is wrapped in % on both sides and passed as a parameter, so "ab" matches
			// any value containing ab.
			sqlCommand1.Parameters.Add(new SqlParameter("@EventArg", "%"+Session["EventArg"].ToString()+"%"));
			sqlConnection1.Open();
			// The grid binds straight from the open reader, so the reader and connection are
			// closed only after DataBind.
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader1);
			dataReader1.Close();
			sqlConnection1.Close();
		}

		#region 显示ShowDataGrid

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		#endregion

		#region 显示ShowAll

		private void ShowAll()
		{
			SqlCommand sqlCommand1 =new SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="SELECT "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strs[i];
			}
			// All rows, ordered by department number.
			sqlCommand1.CommandText +="  from 基础信息_部门编号 order by 部门编号";
			sqlConnection1.Open();
			SqlDataReader dataReader1=sqlCommand1.ExecuteReader();
			ShowDataGrid(dataReader1);
			dataReader1.Close();
			sqlConnection1.Close();			
		}
		#endregion

		#region OnSelectionChanged

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			int iColumn = 0;
			String strDepartmentID;
			// With no selection, Session["Selection"] is cleared and the top frame is still
			// resubmitted so it sees the change.
			if (iRow == -1)
			{
				Session["Selection"] = null;
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].branch_top");
				
				return;
			}
			strDepartmentID = DataGridPro1.theDataGrid.Items[iRow].Cells[iColumn].Text;
			// Empty grid cells render as &nbsp;, which is stripped so an empty cell yields an
			// empty string.
			strDepartmentID = strDepartmentID.Replace("&nbsp;", "");
			Session.Add("Selection", strDepartmentID);

			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].branch_top");
		}
		#endregion

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			String strDepartmentID;
			strDepartmentID = DataGridPro1.theDataGrid.Items[iRow].Cells[0].Text;
			strDepartmentID = strDepartmentID.Replace("&nbsp;", "");
			Session.Add("strDepartmentID", strDepartmentID);
			// window.returnValue lets the window that opened this one as a dialog read SubmitForm
			// after it closes.
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request because subscriptions are not kept between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!Page.IsPostBack)
			{
				ShowAll();
			}


			// A pending Session Event runs after the first-load bind, so on a first request with
			// Search pending the grid is bound twice and ends up showing the search result.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					default:
						break;
				}
				
			}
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
            this.Init += new EventHandler(branch_main_Init);

		}
		#endregion

        private void branch_main_Init(object sender, EventArgs e)
        {
            // Only one row can be selected at a time, and column widths are given as a
            // comma-separated list with one entry per bound column, in order.
            DataGridPro1.bAllowMultiSelection = false;
            DataGridPro1.szColumnsWidth = "60,180";
            if (!Page.IsPostBack)
            {
                DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
            }
            // strs must be set here, before Load, because ShowAll and ShowSearchResult build their
            // SQL from it.
            strs = new string[2];
            strs[0] = "部门编号";
            strs[1] = "部门名称";
            for (int i = 0; i <= strs.GetUpperBound(0); i++)
            {
                BoundColumn bc = new BoundColumn();
                bc.HeaderText = strs[i];
                bc.DataField = strs[i];
                DataGridPro1.theDataGrid.Columns.Add(bc);

            }
        }
	}
}
