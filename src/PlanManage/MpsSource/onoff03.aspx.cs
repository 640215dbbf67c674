/*
 * Grid page that lists every row of 计划管理_产品预测, with its dates, quantity and status, when Button1
 * is clicked. The five columns are built in code during Init on every request, before any binding
 * takes place. The 状态 column is drawn by a checkbox template rather than a bound column.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CommonUtility.BelvodexClass;

	public class onoff03 : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.Button Button1;

		protected CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web ???????????????????????????.
		
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: ???????? ASP.NET Web ???????????????????????.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		???????? - ???????? IDE ???? - ??????????????? ??????????
		///		???????
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.onoff03_Init);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand command=new SqlCommand(null,conn);

			conn.Open();
			command.CommandText="SELECT 行号, 起始日期, 结束日期, 预测数量, 状态 FROM 计划管理_产品预测";
			// The reader stays open while DataBind reads it, and conn.Close runs only after
			// binding. The query has no filter, so all rows are loaded.
			DataGridPro1.DataSource=command.ExecuteReader();
			DataGridPro1.DataBind();
			conn.Close();
		}

		private void onoff03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Top=80;
			DataGridPro1.Height=0;
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Bottom;
			BoundColumn bdCol=new BoundColumn();
			bdCol.HeaderText="行号";
			bdCol.DataField="行号";
			// Only the first column gets the MustFillItem header style.
			bdCol.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(bdCol);

			bdCol=new BoundColumn();
			bdCol.HeaderText="起始日期";
			bdCol.DataField="起始日期";
			DataGridPro1.theDataGrid.Columns.Add(bdCol);

			bdCol=new BoundColumn();
			bdCol.HeaderText="结束日期";
			bdCol.DataField="结束日期";
			DataGridPro1.theDataGrid.Columns.Add(bdCol);

			bdCol=new BoundColumn();
			bdCol.HeaderText="预测数量";
			bdCol.DataField="预测数量";
			DataGridPro1.theDataGrid.Columns.Add(bdCol);

			// Each pair gives a status code and a boolean text, OP with "false" and CL with
			// "true". CTemplateCheckboxColumn receives these pairs together with the 状态 field
			// name.
			string[,] StatusArray=new string[,]{{"OP","false"},{"CL","true"}};
			TemplateColumn templateCol=new TemplateColumn();
			templateCol.HeaderText="状态";
			templateCol.ItemTemplate=new CTemplateCheckboxColumn("状态",StatusArray);
			DataGridPro1.theDataGrid.Columns.Add(templateCol);
		}

	}
}
