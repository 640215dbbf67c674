/*
 * Shows the lines of a TFO transfer read-only. On the first load they are read by the strNumber
 * query value in 行号 order, with 数量 shown as 调拨数量 and 辅助单位 joined from the item quantity record,
 * and bound to a grid. The Init handler binds each of the eight columns by name to the matching
 * select alias, so a renamed alias would leave its column without data. A missing strNumber yields
 * an empty grid.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// removecreate_main_downShow: the lines of a transfer (调拨单, 业务编号 TFO), which removecreate_top,
	/// removecreate_left and removecreate_main_downAdd show under the header (removecreate_main_topShow).
	/// </summary>
	public class removecreate_main_downShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a logged-in uid the request goes to the login page, and Response.End stops
			// it so nothing below runs.
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!Page.IsPostBack)
			{
				string strCmd = "select 仓储库存_业务子表.行号 as 序号, 仓储库存_业务子表.物料编号, 仓储库存_业务子表.批次编号 as 批号, 仓储库存_业务子表.库存单位,"
					+ " 仓储库存_业务子表.数量 as 调拨数量, 物料档案_数量档案.辅助单位, 仓储库存_业务子表.辅助量, 仓储库存_业务子表.原因码"
					+ " from 仓储库存_业务子表 left outer join 物料档案_数量档案 on (仓储库存_业务子表.物料编号 = 物料档案_数量档案.物料编号)"
					+ " where 仓储库存_业务子表.业务编号 = 'TFO' and 仓储库存_业务子表.单据编号 = @Number order by 仓储库存_业务子表.行号";
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(strCmd, System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
				da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Number", Request.QueryString["strNumber"] == null ? "" : Request.QueryString["strNumber"]));
				DataTable DT = new DataTable("仓储库存_业务子表");
				da.Fill(DT);
				DataGridPro1.DataSource = DT;
				DataGridPro1.DataBind();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.removecreate_main_downShow_Init);
		}
		#endregion

		private void removecreate_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.PageSize = 10000;
			DataGridPro1.szColumnsWidth = "32,100,70,60,70,56,68,48";
			string[] strShowFileds = new string[] {"序号", "物料编号", "批号", "库存单位", "调拨数量", "辅助单位", "辅助量", "原因码"};
			for (int i = 0; i < strShowFileds.Length; i++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strShowFileds[i];
				boundColumn.DataField = strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
