/*
 * Shows an empty grid with a single 时格编号 column. Init adds a bound column whose DataField matches
 * the column that VirtualBind creates. The first load binds a table with no rows, so the grid
 * renders its header without any database access.
 */
namespace brametra.PlanManage.MpsParameter
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
		
	/// <summary>
	/// date02 的摘要说明。
	/// </summary>
	public class date02 : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
		
        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit (e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.date02_Init);
        }

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			if(!IsPostBack)
			{
				VirtualBind();
			}
		}

		private void VirtualBind()
		{
			// The table has only a column definition, so binding yields a header and zero rows; a
			// DataField naming any other column would fail at bind time.
			DataTable VirtualTable = new DataTable();
			VirtualTable.Columns.Add("时格编号",typeof(string));
			DataGridPro1.DataSource = VirtualTable;
			DataGridPro1.DataBind();
		}

		private void date02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			System.Web.UI.WebControls.BoundColumn boundColumn = new System.Web.UI.WebControls.BoundColumn();
			boundColumn.HeaderText = "时格编号";
			boundColumn.DataField = "时格编号";
			DataGridPro1.theDataGrid.Columns.Add(boundColumn);
		}
	}
}
