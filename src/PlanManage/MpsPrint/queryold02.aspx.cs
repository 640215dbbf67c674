/*
 * Takes a part number and six checkbox options, runs the stored procedure pr_queryold_mps and
 * shows the orders it returns. Page_Load steps through Hidden1: "clicked" opens the material
 * picker and ends the request, and "getvalue" copies the picked part from publicMaterID into
 * txtPart. After that, the query_mpsprintqueryold flag left by queryold01 triggers Bind, which
 * also turns 令单形态 codes into labels.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// queryold02 的摘要说明。
	/// </summary>
	public class queryold02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label2;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.txtPart.Attributes.Add("ondblclick","txtclick()");

			if(!this.IsPostBack)
			{
				VirtualBind();
			}
			else
			{
				// Returning here leaves any pending query flag in session, so the query runs on a
				// later postback once the pick is done.
				if(Hidden1.Value=="clicked")
				{
					Hidden1.Value="getvalue";
					// The picker's query lists every material with a non-null number, unlike
					// querynew02, which limits it to MPS materials.
					Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 "+ 
						" FROM 物料档案_基本档案 WHERE 物料档案_基本档案.物料编号 IS NOT NULL ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"queryold02");
					return;
				}
				else
				{
					// The copy needs both the getvalue state and a returned value; with no value
					// the state stays getvalue.
					if(Session["publicMaterID"]!=null && Hidden1.Value=="getvalue")
					{
						Hidden1.Value=null;
						txtPart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
				}

				if(Session["query_mpsprintqueryold"]!=null)
				{	
					if(Session["query_mpsprintqueryold"].Equals("query"))
					{
						// Cleared before Bind, so the query runs once per toolbar press.
						Session["query_mpsprintqueryold"]=null;

							/* 查询开始 */
							Bind();	
							/* 查询完毕 */
					}
				}
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.queryold02_Init);

		}

		private void VirtualBind()
		{
			//以下是构建虚拟TABLE
			string[] Col = {"令单形态","令单号码","行号","供需日期","令单原量","令单余量"};
			int j;
			DataTable dt = new DataTable();
			for(j=0;j<Col.Length;j++)
			{
				dt.Columns.Add(Col[j]);
			}
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
		}

		private void Bind()
		{
			//用连接对象查询和填充数据集
			SqlConnection Conn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			Conn.Open();
			SqlDataAdapter Adapter = new SqlDataAdapter();
			DataTable dt = new DataTable();
			SqlCommand Cmd = new SqlCommand("[pr_queryold_mps]",Conn);
			Cmd.CommandType = CommandType.StoredProcedure;
			Adapter.SelectCommand = Cmd;
			SqlParameter paramOrderID = Cmd.Parameters.Add("@part", SqlDbType.NVarChar,20);
			paramOrderID.Value = txtPart.Text.Trim();
			Cmd.Parameters.Add("@Y1", SqlDbType.Char,1);
			Cmd.Parameters.Add("@Y2", SqlDbType.Char,1);
			Cmd.Parameters.Add("@Y3", SqlDbType.Char,1);
			Cmd.Parameters.Add("@Y4", SqlDbType.Char,1);
			Cmd.Parameters.Add("@Y5", SqlDbType.Char,1);
			Cmd.Parameters.Add("@Y6", SqlDbType.Char,1);
			// Item k-1 sets @Yk to 'Y' or 'N'. The names run from @Y1 to @Y6, so a seventh item
			// would look up a parameter that doesn't exist.
			for(int k=1;k<=CheckBoxList1.Items.Count;k++)
			{
				if(CheckBoxList1.Items[k-1].Selected)
				{
					Cmd.Parameters[String.Format("@Y{0}",k.ToString())].Value='Y';
				}
				else
				{
					Cmd.Parameters[String.Format("@Y{0}",k.ToString())].Value='N';
				}
			}

			try
			{
				// Fill leaves the connection open because it was opened beforehand, so both paths
				// close it.
				Adapter.Fill(dt);
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,exp.ToString());
				Conn.Close();
				return;
			}
			Conn.Close();
			
			foreach (DataRow row in dt.Rows)
			{
				// Codes are replaced by labels in place; any code outside the six listed, such as
				// 4, leaves the cell empty.
				switch(row["令单形态"].ToString())
				{
					case "6":
						row["令单形态"]="产销计划";
						break;
					case "7":
						row["令单形态"]="销售订单";
						break;
					case "0":
						row["令单形态"]="生产订单";
						break;
					case "2":
						row["令单形态"]="委外令单";
						break;
					case "1":
						row["令单形态"]="采购订单";
						break;
					case "3":
						row["令单形态"]="锁定令单";
						break;
					default:
						row["令单形态"]=null;
						break;
				}
			}

			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
			// Counted after binding, so the alert reflects the rows the grid actually shows.
			if(DataGridPro1.theDataGrid.Items.Count==0)
			{
				JSUtil.Alert(this,"无此资料!");
			}
		}

		private void Store()
		{
		}

		private void queryold02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;
			// The grid sits 80 units down with bottom alignment. Its six columns use the same
			// names as VirtualBind's table, so the first empty bind finds every field.
			DataGridPro1.Top=80;
			DataGridPro1.Height=0;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Bottom;
			System.Web.UI.WebControls.BoundColumn bc;
			string[] Col ={"令单形态","令单号码","行号","供需日期","令单原量","令单余量"};
			int j;
			for(j=0;j<Col.Length;j++)
			{
				bc = new System.Web.UI.WebControls.BoundColumn();
				bc.HeaderText = Col[j];
				bc.DataField = Col[j];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
