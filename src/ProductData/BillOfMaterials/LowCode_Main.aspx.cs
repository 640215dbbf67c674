/*
 * Grid frame listing every material in the master table, ordered by low-level code. Six columns
 * are added at Init, each using one field name as both header and data field. Rows are bound only
 * when a "Show" flag is in Session, and the flag is removed after binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using brametra.CustomControl;


namespace brametra.ProductData.BillOfMaterials
{
	public class lowcode_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
			this.Init += new System.EventHandler(this.lowcode_main_Init);

		}
		#endregion
		/// <summary>
		/// Binds straight from an open reader. The caller must keep it open until DataBind returns
		/// and close it afterwards.
		/// </summary>
		private void ShowDataGrid(IDataReader dreader)
		{
			//设置数据网格的数据源，然后绑定
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] FieldAraryA = new string[6];
			FieldAraryA[0] = "物料编号";
			FieldAraryA[1] = "物料名称";
			FieldAraryA[2] = "低位代码";
			FieldAraryA[3] = "物料序号";
			FieldAraryA[4] = "物料分类";
			FieldAraryA[5] = "物料规格";

			SqlCommand cmd = new SqlCommand();
			
			//超时值！
			cmd.CommandTimeout = 900;

			// The SELECT is built by joining the six names with commas, giving "select
			// 物料编号,物料名称,…,物料规格 from 物料档案_基本档案 order by 低位代码". A timeout of 900 seconds allows for
			// a long scan.
			cmd.CommandText = "select " + FieldAraryA[0];

			int s = 0;
			for ( s = 1; s <= FieldAraryA.GetUpperBound(0); s++ )
			{
				cmd.CommandText += ("," + FieldAraryA[s]);
			}

			cmd.CommandText += "  from 物料档案_基本档案  order by  低位代码 ";
			
			sqlConnection1.Open();
			cmd.Connection=sqlConnection1;
			SqlDataReader dreader=cmd.ExecuteReader();

			ShowDataGrid(dreader);
			
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 72);
			}

			if (Session["Show"] != null)
			{
				ShowAll();
				Session.Remove("Show");
			}
		}

		/// <summary>
		/// The column list must match ShowAll's field names, because each DataField is looked up in
		/// the reader by that name.
		/// </summary>
		private void lowcode_main_Init(object sender, System.EventArgs e)
		{
			string[] FieldAraryA = new string[6];
			FieldAraryA[0] = "物料编号";
			FieldAraryA[1] = "物料名称";
			FieldAraryA[2] = "低位代码";
			FieldAraryA[3] = "物料序号";
			FieldAraryA[4] = "物料分类";
			FieldAraryA[5] = "物料规格";

			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowSelection = false;
			//创建BoundColumn对象
			BoundColumn boundColumn;
			int i;
			for(i = 0; i <= FieldAraryA.GetUpperBound(0); i++)
			{
				boundColumn = new BoundColumn();
				boundColumn.HeaderText = FieldAraryA[i];
				boundColumn.DataField = FieldAraryA[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);	
			}

		}
	}
}
