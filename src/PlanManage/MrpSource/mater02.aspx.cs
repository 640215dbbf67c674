/*
 * Lists the materials of one category in a grid with a check box on each row and returns the
 * chosen material code to the opener. The first request reads 物料档案_基本档案 rows joined to 物料档案_控制档案,
 * filtered by the materID query value used as a category prefix, and binds them. mater02_Init
 * builds the columns on every request, so the grid has the same layout on postbacks. Ticking a box
 * posts back. Page_Load then stores that row's 物料编号 in ChooseMaterNo, sets the dialog return value
 * and closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Web.UI;
using brametra.CustomControl;


namespace brametra.PlanManage.MrpSource
{
	/// <summary>
	/// mater02 的摘要说明。
	/// </summary>
	public class mater02 : System.Web.UI.Page
	{
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		protected DataSet theDataSet = new DataSet();

		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareSqlOperation();

			if (!this.IsPostBack)
			{
				if (BaseTable() != -1)
				{
					this.Bind();
				}
				
			}
			else
			{
				// Bind runs only on the first request, so this loop reads the rows as the grid
				// holds them after the postback.
				for (int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
				{
					// Cells[0] is the template check box column and Cells[1] is 物料编号, because
					// mater02_Init inserts the check column at index 0.
					if (((CheckBox)(this.DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0])).Checked)
					{
						Session.Add("ChooseMaterNo",this.DataGridPro1.theDataGrid.Items[i].Cells[1].Text);
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						JSUtil.CloseWindow(this);

						// Only the first checked row is taken.
						return;
					}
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
			this.Init += new System.EventHandler(this.mater02_Init);
		}
		#endregion

		private void PrepareSqlOperation()
		{
			theSqlConnection.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}

		protected int BaseTable()
		{
			// The query has no WHERE clause: the conditions below are appended to the INNER JOIN's
			// ON condition.
			theSqlSelectCommand.CommandText = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称, 物料档案_基本档案.物料规格, 物料档案_基本档案.物料序号, 物料档案_基本档案.缺省仓库, 物料档案_基本档案.物料分类  FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON  物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 ";
			if (Request["materID"] != null)
			{
				theSqlSelectCommand.CommandText += " AND 物料档案_基本档案.物料分类 like @materID";
				// A materID of "12" becomes the pattern "12%", so categories whose codes start
				// with 12 also match.
				theSqlSelectCommand.Parameters.Add(new SqlParameter("@materID", Request["materID"].ToString() + "%"));
			}
			else
			{
				// A 物料编号 cannot be null and also equal a joined 物料编号, so without materID the
				// result is empty.
				theSqlSelectCommand.CommandText += " AND 物料档案_基本档案.物料编号 is null";
			}

			theSqlSelectCommand.CommandText += " ORDER BY 物料档案_基本档案.物料编号";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch(Exception ex)
			{
				// The alert carries the full exception text, and the -1 return tells Page_Load to
				// skip Bind.
				JSUtil.Alert(this,"[物料档案_基本档案]取数据不成功,请和系统管理员联系" + "\n" + ex.ToString());
				return -1;
			}
			return 0;
		}

		private void Bind()
		{
			
			DataView dv_Data = new DataView(theDataSet.Tables["基本档案"],null,null,DataViewRowState.CurrentRows);
			// The row count is shown in Label1, for example "25条".
			this.Label1.Text = dv_Data.Count.ToString() + "条";
			//将数据绑定到数据表格
	
			DataGridPro1.DataSource = dv_Data;
  
			DataGridPro1.DataBind();
		}

		private void mater02_Init(object sender, System.EventArgs e)
		{
			//设置CheckBox列
			TemplateColumn colTmp = new TemplateColumn();
			colTmp.HeaderText = "选择";
			colTmp.ItemTemplate = new TemplateCheckBox();
			// AddAt(0) keeps the check box ahead of the bound columns added below.
			DataGridPro1.theDataGrid.Columns.AddAt(0,colTmp);
			
			//设置列表列
			string[] ColName = new string[5];

			ColName[0] = "物料编号";
			ColName[1] = "物料名称";
			ColName[2] = "物料规格";
			ColName[3] = "物料序号";
			ColName[4] = "缺省仓库";
			DataGridPro1.Top = 50;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;
			// GetUpperBound(0) is 4, so all five names become bound columns whose header and data
			// field are the same.
			for(int i =0;i<=ColName.GetUpperBound(0);i++)
			{
				BoundColumn col=new BoundColumn();
				col.HeaderText=ColName[i];
				col.DataField=ColName[i];
				DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}


		/// <summary>
		/// Grid template that puts one check box with the ID ckSet in each cell. AutoPostBack makes
		/// ticking it post back at once, and the postback branch of Page_Load handles that. ckSet
		/// holds only the box created most recently.
		/// </summary>
		private class TemplateCheckBox : ITemplate 
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container) 
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
	}
}
