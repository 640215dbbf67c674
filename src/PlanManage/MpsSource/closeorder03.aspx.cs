/*
 * Shows the open forecast lines of one material and forecast version, and closes the lines the
 * user ticks. A first request binds an empty table so the grid shows its headers. On a postback, a
 * pair waiting under "content_closeorder02" is consumed and loaded by FillData. Otherwise a
 * "Closed" flag under "EventArgs_closeorder01" is consumed, and UpdateData closes the ticked
 * lines, reruns pr_average0101 and reloads the grid. The pair takes precedence, so the flag waits
 * in Session until a postback finds no pair.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// closeorder03 的摘要说明。
	/// </summary>
	/// 
	//**********************************************
	public class closeorder03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtVersion;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label1;
		protected CustomControl.DataGridPro	DataGridPro1;
		//===========================================
		//   ↓↓↓辅助说明      
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !IsPostBack )
			{
				VirtualBind( );
			}	
			else
			{
				if(Session["content_closeorder02"] !=null) 
				{
					string[] arr=(string[])Session["content_closeorder02"];
					Session["content_closeorder02"]=null;
					// arr[1] is the forecast version and arr[0] the material number, the order
					// closeorder02 stored them in.
					FillData(arr[1],arr[0]);					
				}				
				else if(Session["EventArgs_closeorder01"] !=null && Session["EventArgs_closeorder01"].Equals("Closed")) 
				{
					Session["EventArgs_closeorder01"]=null;
					UpdateData();
				}								
			}
		}
		//   ↑↑↑辅助说明  //===========================================

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		//===========================================
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{	
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.closeorder03_Init);

		}
		
		//===========================================
		//   ↓↓↓辅助说明      
		private void VirtualBind()
		{
			DataTable table = new DataTable();
			table.Columns.Add("行号",typeof(string));
			table.Columns.Add("起始日期",typeof(string));
			table.Columns.Add("结束日期",typeof(string));
			table.Columns.Add("预测数量",typeof(string));
			table.Columns.Add("状态",typeof(string));
			DataGridPro1.DataSource=table;
			DataGridPro1.DataBind();
		}
		//   ↑↑↑辅助说明  ===========================================	

		/*
		===========================================
		《辅助说明 begin》
		【函数说明】
		函数名：FillData
		输入变量：version-预测版本号，part-物料编号
		=============================================	
		*/		
		//===========================================
		//   ↓↓↓辅助说明      
		private void FillData(string version,string part)
		{
			System.Data.SqlClient.SqlConnection sqlCnn =	new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			System.Data.SqlClient.SqlCommand sqlCmd =		new System.Data.SqlClient.SqlCommand(null , sqlCnn);
			sqlCnn.Open();
			sqlCmd.Parameters.Add("@version",SqlDbType.NVarChar,9);
			sqlCmd.Parameters.Add("@part",SqlDbType.NVarChar,20);

			// The left outer join keeps the forecast even when 物料档案_基本档案 has no row for the
			// material; the name then reads as an empty string. If no open line matches, Read
			// returns false and the three text boxes keep their earlier values.
			sqlCmd.CommandText="SELECT DISTINCT 计划管理_产品预测.预测版本, 计划管理_产品预测.物料编号,物料档案_基本档案.物料名称 FROM 计划管理_产品预测 LEFT OUTER JOIN 物料档案_基本档案 ON 计划管理_产品预测.物料编号 = 物料档案_基本档案.物料编号 WHERE 计划管理_产品预测.状态='OP'  AND 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part";

			sqlCmd.Parameters["@version"].Value = version;
			sqlCmd.Parameters["@part"].Value = part;
			System.Data.SqlClient.SqlDataReader sqlDR = sqlCmd.ExecuteReader();
			if( sqlDR.Read() )
			{
				txtPart.Text=sqlDR["物料编号"].ToString();
				txtVersion.Text=sqlDR["预测版本"].ToString();
				txtDescription.Text=sqlDR["物料名称"].ToString();
				txtDescription.ToolTip=sqlDR["物料名称"].ToString();
				
			}	
			// The first reader is closed before the second ExecuteReader runs on the same
			// connection with the same two parameters.
			sqlDR.Close();

			sqlCmd.CommandText="SELECT 行号, 起始日期, 结束日期, 预测数量, 状态 FROM 计划管理_产品预测 WHERE 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part and 计划管理_产品预测.状态='OP'";
			DataGridPro1.DataSource = sqlCmd.ExecuteReader();
			DataGridPro1.DataBind();
			sqlCnn.Close();
		}
		//   ↑↑↑辅助说明  ===========================================	
		
		private void UpdateData()
		{
			System.Data.SqlClient.SqlConnection sqlCnn =	new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			System.Data.SqlClient.SqlCommand sqlCmd =		new System.Data.SqlClient.SqlCommand(null , sqlCnn);
			sqlCnn.Open();
			sqlCmd.Parameters.Add("@version",SqlDbType.NVarChar,9);
			sqlCmd.Parameters.Add("@part",SqlDbType.NVarChar,20);
			sqlCmd.Parameters.Add("@seq",SqlDbType.Int);
			sqlCmd.Parameters.Add("@sdate",SqlDbType.DateTime);
			sqlCmd.Parameters.Add("@edate",SqlDbType.DateTime);
			sqlCmd.Parameters.Add("@qty",SqlDbType.Decimal);

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++) 
			{
				// Cells 0 to 3 hold 行号, 起始日期, 结束日期 and 预测数量. Cell 4 is the template column, whose
				// only control is the CheckBox added by TemplateCheckBox, hence Controls[0].
				if( ((CheckBox)(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[4].Controls[0])).Checked)
				{
					sqlCmd.Parameters["@version"].Value=txtVersion.Text;
					sqlCmd.Parameters["@part"].Value=txtPart.Text;
					// The cell text has to parse as an int, a date and a decimal. The values go
					// back as typed parameters, so the WHERE clause compares values, not displayed
					// text.
					sqlCmd.Parameters["@seq"].Value=Int32.Parse(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text);
					sqlCmd.Parameters["@sdate"].Value=System.DateTime.Parse(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text);
					sqlCmd.Parameters["@edate"].Value=System.DateTime.Parse(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[2].Text);
					sqlCmd.Parameters["@qty"].Value=Decimal.Parse(((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[3].Text);
					// Every shown column plus 状态='OP' must match. A line changed or already closed
					// since it was displayed matches nothing and stays as it is.
					sqlCmd.CommandText="UPDATE 计划管理_产品预测 SET 状态='CL' WHERE 物料编号=@part AND  预测版本=@version AND 行号=@seq AND 起始日期=@sdate AND  结束日期=@edate AND 预测数量=@qty AND  状态='OP'";
					sqlCmd.ExecuteNonQuery();				
				}			
			}

			// The parameters are cleared because the procedure takes only @v_spart and @v_epart,
			// and the six update parameters would otherwise be sent with the call.
			sqlCmd.Parameters.Clear();
			sqlCmd.CommandText="[pr_average0101]";
			sqlCmd.CommandType=CommandType.StoredProcedure; 
			sqlCmd.Parameters.Add("@v_spart",SqlDbType.NVarChar,20);
			sqlCmd.Parameters.Add("@v_epart",SqlDbType.NVarChar,20);
			//定义参数
			sqlCmd.Parameters["@v_spart"].Value= "";  
			sqlCmd.Parameters["@v_epart"].Value= "";
			sqlCmd.ExecuteNonQuery();
			sqlCmd.Parameters.Clear();

			// The type goes back to Text and the parameters are rebuilt so the reload query can
			// run after the procedure call.
			sqlCmd.CommandType=CommandType.Text;
			sqlCmd.Parameters.Add("@version",SqlDbType.NVarChar,9);
			sqlCmd.Parameters.Add("@part",SqlDbType.NVarChar,20);
			sqlCmd.Parameters["@version"].Value=txtVersion.Text;
			sqlCmd.Parameters["@part"].Value=txtPart.Text;
			sqlCmd.CommandText="SELECT 行号, 起始日期, 结束日期, 预测数量, 状态 FROM 计划管理_产品预测 WHERE 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part and 计划管理_产品预测.状态='OP'";
			DataGridPro1.DataSource = sqlCmd.ExecuteReader();
			DataGridPro1.DataBind();
			sqlCnn.Close();
		}

		private void closeorder03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.bAllowMultiSelection=false;
			// Selection is switched off; rows are chosen only through the checkbox column.
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;
			
			BoundColumn col01;
			col01 = new BoundColumn();
			col01.HeaderText="行号";
			col01.DataField="行号";
			col01.HeaderStyle.CssClass="MustFillItem";	
			DataGridPro1.theDataGrid.Columns.Add(col01);

			col01 = new BoundColumn();
			col01.HeaderText="起始日期";
			col01.DataField="起始日期";
			DataGridPro1.theDataGrid.Columns.Add(col01);

			col01 = new BoundColumn();
			col01.HeaderText="结束日期";
			col01.DataField="结束日期";
			DataGridPro1.theDataGrid.Columns.Add(col01);

			col01 = new BoundColumn();
			col01.HeaderText="预测数量";
			col01.DataField="预测数量";
			DataGridPro1.theDataGrid.Columns.Add(col01);

			TemplateColumn tcol = new TemplateColumn();
			tcol.HeaderText="关闭否";
			tcol.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.Add(tcol);

		}
		private class TemplateCheckBox : ITemplate
		{
			/// <summary>
			/// InstantiateIn runs once per row on the single template instance, so ckSet holds only
			/// the last checkbox created. UpdateData reads each row's checkbox through its cell
			/// instead.
			/// </summary>
			public CheckBox ckSet;

			public void InstantiateIn(Control container) 
			{ 
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				container.Controls.Add(ckSet); 

			}
		}    
	}
}
