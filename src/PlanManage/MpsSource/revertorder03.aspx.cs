/*
 * Shows the forecast lines of one material and version that have status 'CL', each with a
 * checkbox. The pair arrives from revertorder02 through session; FillData fills the header boxes
 * and the grid. When revertorder01's Save flag arrives, UpdateData sets each checked line's status
 * to 'OP'. It then runs the pr_average0101 procedure and rebinds the remaining 'CL' lines. Each
 * postback handles at most one of the two session triggers, and the pair is checked first.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;

namespace brametra.PlanManage.MpsSource
{
	public class revertorder03 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtVersion;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( !IsPostBack )
			{
				VirtualBind();
				return;
			}

			if ( Session["content_revertorder02"]!=null )
			{
				string[] key = (string[])Session["content_revertorder02"];
				Session["content_revertorder02"] = null;
				// revertorder02 stores [material, version], so the version is key[1] and the part
				// is key[0]. Returning here keeps the same postback from also running an update.
				FillData(key[1],key[0]);
				return;
			}

			if ( Session["EventArgs_revertorder01"]!=null && Session["EventArgs_revertorder01"].Equals("Closed"))
			{
				// The flag is cleared before updating, so a later postback does not repeat the
				// update.
				Session["EventArgs_revertorder01"] = null;
				UpdateData();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revertorder03_Init);
		}

		private void VirtualBind()
		{
			DataTable mydt = new DataTable();
			mydt.Columns.Add(new DataColumn("行号",typeof(string)));
			mydt.Columns.Add(new DataColumn("起始日期",typeof(string)));
			mydt.Columns.Add(new DataColumn("结束日期",typeof(string)));		
			mydt.Columns.Add(new DataColumn("预测数量",typeof(string)));	
			mydt.Columns.Add(new DataColumn("状态",typeof(string)));				
			DataGridPro1.DataSource = mydt;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// One command and its two parameters serve both queries. The LEFT OUTER JOIN still finds
		/// the line when no material record exists, leaving the name empty. If no row comes back,
		/// the header boxes keep their earlier values.
		/// </summary>
		private void FillData(string version,string part)
		{
			SqlConnection cn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,cn);
			cn.Open();

			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);

			myCommand.CommandText = "SELECT DISTINCT 计划管理_产品预测.预测版本, 计划管理_产品预测.物料编号,物料档案_基本档案.物料名称 FROM 计划管理_产品预测 LEFT OUTER JOIN 物料档案_基本档案 ON 计划管理_产品预测.物料编号 = 物料档案_基本档案.物料编号 WHERE 计划管理_产品预测.状态='CL'  AND 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part";
			myCommand.Parameters["@version"].Value = version;
			myCommand.Parameters["@part"].Value = part;

			SqlDataReader dr = myCommand.ExecuteReader();
			if ( dr.Read() )
			{
				txtPart.Text = dr["物料编号"].ToString();
				txtVersion.Text = dr["预测版本"].ToString();
				txtDescription.Text = dr["物料名称"].ToString();
				txtDescription.ToolTip = dr["物料名称"].ToString();
			}
			// The first reader is closed before the second ExecuteReader, because the connection
			// can have only one open reader.
			dr.Close();

			myCommand.CommandText ="SELECT 行号, 起始日期, 结束日期, 预测数量, 状态 FROM 计划管理_产品预测 WHERE 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part and 计划管理_产品预测.状态='CL'";

			DataGridPro1.DataSource = myCommand.ExecuteReader();
			DataGridPro1.DataBind();
			cn.Close();
		}

		/// <summary>
		/// The version and part come from the posted header boxes, so they must have been filled by
		/// FillData on an earlier postback.
		/// </summary>
		private void UpdateData()
		{
			SqlConnection cn = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,cn);
			cn.Open();

			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@seq",SqlDbType.Int);
			myCommand.Parameters.Add("@sdate",SqlDbType.DateTime);
			myCommand.Parameters.Add("@edate",SqlDbType.DateTime);
			myCommand.Parameters.Add("@qty",SqlDbType.Decimal);

			for( int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cells[4] is the template column, and Controls[0] is the CheckBox that
				// TemplateCheckBox added to it.
				if ( ((CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[4].Controls[0]).Checked ) // 复原数据
				{
					myCommand.Parameters["@version"].Value = txtVersion.Text;
					myCommand.Parameters["@part"].Value = txtPart.Text;
					// The key values are parsed back from the rendered cell text, and malformed
					// text throws. The UPDATE matches every shown value plus status 'CL', so a
					// line changed since it was displayed is left alone.
					myCommand.Parameters["@seq"].Value = int.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text);
					myCommand.Parameters["@sdate"].Value = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[1].Text);
					myCommand.Parameters["@edate"].Value = DateTime.Parse(DataGridPro1.theDataGrid.Items[i].Cells[2].Text);
					myCommand.Parameters["@qty"].Value = decimal.Parse(DataGridPro1.theDataGrid.Items[i].Cells[3].Text);
                    myCommand.CommandText = "UPDATE 计划管理_产品预测 SET 状态='OP' WHERE 物料编号=@part AND  预测版本=@version AND 行号=@seq AND 起始日期=@sdate AND  结束日期=@edate AND 预测数量=@qty AND  状态='CL'";
					myCommand.ExecuteNonQuery();
				}
			}

			// The six update parameters are cleared so that only the procedure's two parameters
			// are sent.
			myCommand.Parameters.Clear();
			myCommand.CommandText = "[pr_average0101]"; // 重新均化 
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add("@v_spart",SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@v_epart",SqlDbType.NVarChar,20);
			myCommand.Parameters["@v_spart"].Value = "";
			myCommand.Parameters["@v_epart"].Value = "";
			myCommand.ExecuteNonQuery();

			myCommand.Parameters.Clear();
			// CommandType goes back to Text; otherwise the SELECT string would be run as a
			// procedure name.
			myCommand.CommandType = CommandType.Text;
			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@version"].Value = txtVersion.Text;
			myCommand.Parameters["@part"].Value = txtPart.Text;
			// Only 'CL' lines are rebound, so lines just set to 'OP' drop out of the grid.
			myCommand.CommandText ="SELECT 行号, 起始日期, 结束日期, 预测数量, 状态 FROM 计划管理_产品预测 WHERE 计划管理_产品预测.预测版本=@version AND 计划管理_产品预测.物料编号=@part and 计划管理_产品预测.状态='CL'";
			DataGridPro1.DataSource = myCommand.ExecuteReader();
			DataGridPro1.DataBind();
			cn.Close();
		}

		/// <summary>
		/// Row selection is turned off, because this grid is only for ticking checkboxes. The
		/// checkbox column is added fifth, at index 4, which is the cell UpdateData reads.
		/// </summary>
		private void revertorder03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Top = 80;
			DataGridPro1.Height = 0;
			DataGridPro1.Align = DataGridPro.GridAlign.Bottom;

			BoundColumn dgColumn1 = new BoundColumn();
			dgColumn1.HeaderText = "行号";
			dgColumn1.DataField = "行号";
			dgColumn1.HeaderStyle.CssClass = "MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn1);

			BoundColumn dgColumn2 = new BoundColumn();
			dgColumn2.HeaderText = "起始日期";
			dgColumn2.DataField = "起始日期";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn2);

			BoundColumn dgColumn3 = new BoundColumn();
			dgColumn3.HeaderText = "结束日期";
			dgColumn3.DataField = "结束日期";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn3);
		
			BoundColumn dgColumn4 = new BoundColumn();
			dgColumn4.HeaderText = "预测数量";
			dgColumn4.DataField = "预测数量";
			DataGridPro1.theDataGrid.Columns.Add(dgColumn4);

			TemplateColumn templCol = new TemplateColumn();
			templCol.HeaderText = "还原否";
			templCol.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.Add(templCol);
		}

		/// <summary>
		/// InstantiateIn runs once per data row and adds a new CheckBox with the ID ckSet to that
		/// cell; the ckSet field keeps only the most recent one.
		/// </summary>
		private class TemplateCheckBox:System.Web.UI.ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(System.Web.UI.Control container) 
			{
				ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				container.Controls.Add(ckSet);
			}
		}
	}
}
