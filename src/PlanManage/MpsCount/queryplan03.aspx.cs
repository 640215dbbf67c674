/*
 * Shows planning rows from 计划管理_供需主表 in one of two grids, chosen by a selection that another page
 * leaves in Session. On first load DataGridPro1 shows an empty column layout. On a postback, the
 * string array under "Choose-MpsCountqueryplan02" drives the query: entry 0 picks the grid, entry
 * 1 is a type filter, and entry 2 is the order or material number. queryplan03_Init adds bound
 * columns to both grids during Init, so the column names each query returns must match those
 * DataField names. Only one grid is visible at a time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// queryplan03 的摘要说明。
	/// </summary>
	public class queryplan03 : System.Web.UI.Page
	{
		/// <summary>
		/// DataGridPro1 lists plan rows for one sales order, and DataGridPro2 lists plan rows for
		/// one material number.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected brametra.CustomControl.DataGridPro DataGridPro2;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				this.VirtualBind1();
			}
			else
			{
				// The Session entry is cleared as soon as it is read, so the selection is applied
				// once and later postbacks leave the grids as they are.
				if(Session["Choose-MpsCountqueryplan02"] != null)
				{
					string[] passvalue = (string[])Session["Choose-MpsCountqueryplan02"];
					Session["Choose-MpsCountqueryplan02"] = null;
                    
					// "销售订单" leads to DataGridPro1 and "料品" leads to DataGridPro2; any other value
					// changes neither data nor visibility.
					switch(passvalue[0])
					{
						case "销售订单":
						{
							this.ViewState.Add("matertype1",passvalue[1]);
							// When both type and number are empty, only the column layout is
							// shown. When only the type is given, the query still runs and matches
							// only rows whose key column equals an empty string.
							if((passvalue[1] == null || passvalue[1] =="") && (passvalue[2] == null || passvalue[2] ==""))
								this.VirtualBind1();
							else
								this.BindDataGridPro1(passvalue[1],passvalue[2]);
		
							this.DataGridPro1.Visible = true;
							this.DataGridPro2.Visible = false;
							break;
						}
						case "料品":
						{
							this.ViewState.Add("matertype2",passvalue[1]);
							if((passvalue[1] == null || passvalue[1] =="") && (passvalue[2] == null || passvalue[2] == ""))
								this.VirtualBind2();
							else
								this.BindDataGridPro2(passvalue[1],passvalue[2]);

							this.DataGridPro2.Visible = true;
							this.DataGridPro1.Visible = false;
							break;
						}
						default:
						{
							break;
						}
					}

				}

			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises the Init event, so queryplan03_Init runs only because
			// InitializeComponent has already attached it.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryplan03_Init);
		}
		#endregion
		
		#region 绑定
		//按照订单号和料品绑定报表
		private void VirtualBind1()
		{
			// These names equal the DataField values of DataGridPro1's columns. Binding this
			// row-less table gives the grid its columns without touching the database.
			string[] headerName = {"行号","物料编号","预开工日","预完工日","建议计划量","未规划量","物料名称"};
			DataTable thetable = new DataTable();
			for (int i=0;i<headerName.Length;i++)
			{
				thetable.Columns.Add(headerName[i]);
			}
			this.DataGridPro1.DataSource = thetable;
			this.DataGridPro1.DataBind();
			this.DataGridPro1.Visible = true;
			this.DataGridPro2.Visible = false;
		}

		//按照料品编号绑定报表
		private void VirtualBind2()
		{
			string[] headerName = {"预测单号","行号","审核日期","需求日期","建议计划量","未规划量","型态"};
			DataTable thetable = new DataTable();
			for (int i=0;i<headerName.Length;i++)
			{
				thetable.Columns.Add(headerName[i]);
			}
			this.DataGridPro2.DataSource = thetable;
			this.DataGridPro2.DataBind();
			this.DataGridPro2.Visible = true;
			this.DataGridPro1.Visible = false;
		}
		#endregion

		#region 绑定数据
		//特定按订单号在DataGridPro1绑定数据
		private void BindDataGridPro1(string type ,string no)
		{
			// The connection is opened here and handed to the reader.
			// CommandBehavior.CloseConnection closes it when the reader is closed.
			string cncom = System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"];
			SqlConnection cn = new SqlConnection(cncom);
			cn.Open();
            
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
            
			// The parameter is sized at 9 characters, so a longer order number is cut to that
			// length when it is sent.
			cmd.Parameters.Add("@no",SqlDbType.NVarChar,9);
			cmd.Parameters["@no"].Value = no;

            
			// The inner join drops plan rows that have no material record. The left join to order
			// lines lets 行号 fall back to 预测行号 when no line matches. 修改计划量 is returned under the
			// alias 未规划量 to match the grid column.
			cmd.CommandText = "SELECT 计划管理_供需主表.预测单号, COALESCE (销售订单_订单子表.行号,计划管理_供需主表.预测行号) AS 行号, 计划管理_供需主表.物料编号,计划管理_供需主表.预开工日, " + 
				"计划管理_供需主表.预完工日,计划管理_供需主表.建议计划量, 计划管理_供需主表.修改计划量 AS 未规划量,物料档案_基本档案.物料名称, 物料档案_基本档案.低位代码 " +
				"FROM 计划管理_供需主表 INNER JOIN  物料档案_基本档案 ON 计划管理_供需主表.物料编号 = 物料档案_基本档案.物料编号 LEFT OUTER JOIN " +
				" 销售订单_订单子表 ON 计划管理_供需主表.预测单号 = 销售订单_订单子表.销售订单号 AND 计划管理_供需主表.预测行号 = 销售订单_订单子表.行号 " +
				"WHERE (计划管理_供需主表.预测单号 = @no)";
			
			// "自制件" keeps 类型 '0' or '2', "委外件" keeps '6', and "采购件" keeps '4'. Any other type,
			// including an empty one, adds no filter.
			if("自制件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 in ('0','2'))"; //自制计划
			}
			else if("委外件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 ='6')"; //委外计划
			}
			else if("采购件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 ='4')"; //采购计划
			}		

			// Within one order line, rows with a higher 低位代码 come first, and material number then
			// breaks ties.
			cmd.CommandText += " ORDER BY 计划管理_供需主表.预测单号, COALESCE (销售订单_订单子表.行号,计划管理_供需主表.预测行号), 物料档案_基本档案.低位代码 DESC,计划管理_供需主表.物料编号 ";

			try
			{
				DataGridPro1.DataSource = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception ee)
			{
				cn.Close();
				JSUtil.Alert(this,"取数据不成功!\n"+ee.ToString());
			}
			cn.Close();
		}

		//特定按料品编号在DataGridPro2绑定数据
		private void BindDataGridPro2(string type,string part)
		{
			// SqlDataAdapter.Fill opens the closed connection itself and closes it again, so no
			// explicit Open is needed here.
			DataTable dt =new DataTable();
			SqlDataAdapter da=new SqlDataAdapter();
			string cncom = System.Configuration.ConfigurationSettings.AppSettings["brametraSqlConnectionString"];
			SqlConnection cn = new SqlConnection(cncom);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
			
			cmd.Parameters.Add("@part",SqlDbType.NVarChar,20);
			cmd.Parameters["@part"].Value = part;

			// This query has no material join and returns 类型 in place of 物料名称; both DataGridPro2
			// and the loop below rely on that column.
			cmd.CommandText = "SELECT 计划管理_供需主表.预测单号, COALESCE (销售订单_订单子表.行号,计划管理_供需主表.预测行号) AS 行号, 计划管理_供需主表.物料编号,计划管理_供需主表.预开工日, " + 
				"计划管理_供需主表.预完工日,计划管理_供需主表.建议计划量, 计划管理_供需主表.修改计划量 AS 未规划量,计划管理_供需主表.类型 " + 
				"FROM 计划管理_供需主表 LEFT OUTER JOIN 销售订单_订单子表 ON 计划管理_供需主表.预测单号 = 销售订单_订单子表.销售订单号 AND 计划管理_供需主表.预测行号 = 销售订单_订单子表.行号 " + 
				"WHERE (计划管理_供需主表.物料编号=@part) ";
			
			if("自制件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 in ('0','2'))"; //自制计划
			}
			else if("委外件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 ='6')"; //委外计划
			}
			else if("采购件" == type)
			{
				cmd.CommandText += " and (计划管理_供需主表.类型 ='4')"; //采购计划
			}	

			cmd.CommandText += " ORDER BY 计划管理_供需主表.预测单号,计划管理_供需主表.物料编号";

			da.SelectCommand = cmd;
			try
			{
				da.Fill(dt);
			}
			catch (Exception ee)
			{
				cn.Close();
				JSUtil.Alert(this,"取数据不成功!\n"+ee.ToString());
				return;
			}

			// Type codes are replaced with labels in the filled table before binding: "0" and "2"
			// become "自制", "4" becomes "采购" and "6" becomes "委外". Trim lets a padded "6 " still
			// match, and unknown codes stay as stored.
			foreach( DataRow theRow in dt.Rows)
			{
				switch( theRow["类型"].ToString().Trim())
				{
					case "0":
						theRow["类型"] = "自制";
						break;
					case "2":
						theRow["类型"] = "自制";
						break;
					case "4":
						theRow["类型"] = "采购";
						break;
					case "6":
						theRow["类型"] = "委外";
						break;
					default:
						break;

				}
			}
			this.DataGridPro2.DataSource = dt;
			this.DataGridPro2.DataBind();
		}
		#endregion

		#region DataGridPro设置 
		/// <summary>
		/// Columns are rebuilt on every request because they are added in code rather than in
		/// markup. Selection is turned off on both grids.
		/// </summary>
		private void queryplan03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro2.bAllowMultiSelection  = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro2.bAllowSelection  = false;

			DataGridPro1.Align  = DataGridPro.GridAlign.Full;
			DataGridPro2.Align  = DataGridPro.GridAlign.Full;
			
			string[] headerName = {"行号","物料编号","预开工日","预完工日","建议计划量","未规划量","物料名称"};
			string[] thename = {"预测单号","行号","预开工日","预完工日","建议计划量","未规划量","类型"};
            

			for (int i=0;i<headerName.Length;i++)
			{
				BoundColumn myBound = new BoundColumn();
				myBound.HeaderText = headerName[i];
				myBound.DataField = headerName[i];
				this.DataGridPro1.theDataGrid.Columns.Add(myBound);
			}
			
			for (int i=0;i<thename.Length;i++)
			{
				BoundColumn myBound = new BoundColumn();
				// Only the header text is renamed: the column bound to 预开工日 is titled "审核日期", 预完工日
				// becomes "需求日期" and 类型 becomes "型态", while DataField keeps the query's names.
				myBound.HeaderText = thename[i].Replace("预开工日","审核日期").Replace("预完工日","需求日期").Replace("类型","型态");
				myBound.DataField = thename[i];
				this.DataGridPro2.theDataGrid.Columns.Add(myBound);
			}
		}
		#endregion
        
	}
}
