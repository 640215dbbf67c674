/*
 * Shows the sales order lines behind a key picked in query02: the lines of one order, the lines
 * for one material with customer short name, or the lines due on one completion date. Each view
 * also gets delivered and open quantities computed in the DataTable. Page_Load acts only on
 * postback, reading and clearing session key selectdata_query02 as [label, value], and a null or
 * empty value binds that mode's header-only table instead of querying. query03_Init disables row
 * selection on all three grids, and each bound column's name must match a name produced by the
 * queries or the computed columns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration; 
using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;
 
namespace brametra.PlanManage.MpsSource
{
	/// <summary>
	/// query03 的摘要说明。
	/// </summary>
	public class query03 : System.Web.UI.Page
	{  
        protected brametra.CustomControl.DataGridPro DataGridPro1 ;
		protected brametra.CustomControl.DataGridPro DataGridPro2 ;
		protected brametra.CustomControl.DataGridPro DataGridPro3 ;
		 
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			
			// The first load binds only grid 1, and with no rows.
			if(!IsPostBack) 
			{
                VirtualBind1();
			}

            else
            { 
                if(Session["selectdata_query02"]!=null)
				{	
					string[] arrtemp=(string[])Session["selectdata_query02"];
					// Cleared right after reading, so each entry is acted on once.
					Session["selectdata_query02"]=null;
                    switch(arrtemp[0])
                    {	
						
						case "销售订单号":
							
                            DataGridPro1.Visible=true;
                            DataGridPro2.Visible=false;
                            DataGridPro3.Visible=false;
                             
                            // query02 stores a null value on every mode change. This branch then
                            // shows empty column headers and returns without querying.
                            if(arrtemp[1]==null||arrtemp[1]==""){
                                VirtualBind1();
                                return;
                            }

                            BindDataGridPro1(arrtemp[1]);
                        break;

                        case "物料编号":
                            DataGridPro1.Visible=false;
                            DataGridPro2.Visible=true;
                            DataGridPro3.Visible=false;
                             
                            if(arrtemp[1]==null||arrtemp[1]==""){
                                VirtualBind2();
                                return;
                            }

                            BindDataGridPro2(arrtemp[1]);
                        break;

						case "完工日期":
                            DataGridPro1.Visible=false;
                            DataGridPro2.Visible=false;
                            DataGridPro3.Visible=true;
                             
                            if(arrtemp[1]==null||arrtemp[1]==""){
                                VirtualBind3();
                                return;
                            }

                            // The value is the date cell text from query02's grid 3, parsed back
                            // into a DateTime for an exact match on 预完工日.
                            BindDataGridPro3(DateTime.Parse(arrtemp[1]));
						break;
                        
						default:
						break;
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
			this.Init += new System.EventHandler(this.query03_Init);
		}
		#endregion

        #region 按订单输出内容
        /// <summary>
        /// These header names match Headers in query03_Init, so the empty table binds to the same
        /// columns a real result would.
        /// </summary>
        private void VirtualBind1()
		{
			string[] Headers={"行号","物料编号","物料名称","单位","销售订单数量","已交数量","未交数量","预完工日","状态"};
			int i;
			DataTable dt=new DataTable();
			for(i=0;i<Headers.Length;i++)
				dt.Columns.Add(Headers[i]);
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
           
		}

        private void BindDataGridPro1(string docno)
		{
      
			DataTable dt=new DataTable();
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			// Uses the same fixed size of 9 as query02's order-number bounds, so longer text is
			// cut to 9 characters.
			myCommand.Parameters.Add("@docno",SqlDbType.NVarChar,9);
			myCommand.Parameters["@docno"].Value=docno;
			myCommand.CommandText = "SELECT DISTINCT 销售订单_订单子表.销售订单号, 销售订单_订单子表.行号,"+
									"销售订单_订单子表.物料编号, 物料档案_基本档案.物料名称,"+
									"销售订单_订单子表.数量 AS 销售订单数量, 销售订单_订单子表.库存数量,"+
									"销售订单_订单子表.退货数量, 销售订单_订单子表.预完工日,"+
									"销售订单_订单子表.状态, 销售订单_订单子表.销售单位 AS 单位 FROM "+
									"销售订单_订单子表 INNER JOIN 物料档案_基本档案 ON "+
									"销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号 INNER JOIN "+
									"物料档案_控制档案 ON 销售订单_订单子表.物料编号 = "+
									"物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS') AND "+
									"(销售订单_订单子表.状态 IN ('OP','SH')) AND (销售订单_订单子表.销售订单号=@docno)";
			 
			// The connection is already open, so Fill leaves it open, and the Close below is still
			// needed.
			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand = myCommand;

			// On failure the error is shown through JSUtil.Alert, and processing goes on with dt
			// as Fill left it.
			try
			{
                sda.Fill(dt);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
			
			myConnection.Close();
            // Computed per row from the query's quantities: with 销售订单数量 100, 库存数量 60 and 退货数量 5,
            // 已交数量 is 55 and 未交数量 is 45. They are added after Fill because their expressions name
            // columns that only Fill creates.
            dt.Columns.Add("已交数量",System.Type.GetType("System.Single"),"库存数量 - 退货数量");
			dt.Columns.Add("未交数量",System.Type.GetType("System.Single"),"销售订单数量 - 库存数量 + 退货数量");
            
            
            DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}
        #endregion
		 
        #region 按物料输出内容
        private void VirtualBind2()
		{
			string[] Headers={"销售订单号","行号","单位","预完工日","销售订单数量","已交数量","未交数量","客户简称","状态"};
			int i;
			DataTable dt=new DataTable();
			for(i=0;i<Headers.Length;i++)
				dt.Columns.Add(Headers[i]);
			DataGridPro2.DataSource = dt;
			DataGridPro2.DataBind();
             
		}

		private void BindDataGridPro2(string part)
		{      
			DataTable dt=new DataTable();
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			// Size 20 bounds the material number, which comes from Cells[0] of query02's grid 2.
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@part"].Value=part;
			 
			// The customer table joined on 客户编号 supplies 客户简称. There is no join to 物料档案_基本档案, so
			// no material name is selected in this mode.
			myCommand.CommandText = "SELECT DISTINCT 销售订单_订单子表.销售订单号, 销售订单_订单子表.行号,"+
									"销售订单_订单子表.物料编号, 销售订单_订单子表.销售单位 AS 单位,"+
									"销售订单_订单子表.数量 AS 销售订单数量, 销售订单_订单子表.库存数量,"+
									"销售订单_订单子表.退货数量, 基础信息_客户档案.客户简称,"+
									"销售订单_订单子表.状态, 销售订单_订单子表.预完工日"+
									" FROM "+
									"销售订单_订单子表 INNER JOIN 物料档案_控制档案 ON "+
									"销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 INNER JOIN "+
									"基础信息_客户档案 ON 销售订单_订单子表.客户编号 = "+
									"基础信息_客户档案.客户编号 WHERE (销售订单_订单子表.状态 IN ('OP', 'SH')) AND "+
									"(物料档案_控制档案.计划方法 = 'MPS') AND "+
									"(销售订单_订单子表.物料编号 = @part) ";

			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand = myCommand;

			try
			{
                sda.Fill(dt);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
			myConnection.Close();
			// These are the same two computed columns as in BindDataGridPro1; grid 2 binds both.
			dt.Columns.Add("已交数量",System.Type.GetType("System.Single"),"库存数量 - 退货数量");
			dt.Columns.Add("未交数量",System.Type.GetType("System.Single"),"销售订单数量 - 库存数量 + 退货数量");

			DataGridPro2.DataSource = dt;
			DataGridPro2.DataBind();
		}
        #endregion

        #region 按照完工日期输出沟通
        private void VirtualBind3()
		{
			string[] Headers={"销售订单号","行号","物料编号","物料名称","单位","销售订单数量","已交数量","未交数量","客户简称","状态"};
			int i;
			DataTable dt=new DataTable();
			for(i=0;i<Headers.Length;i++)
				dt.Columns.Add(Headers[i]);
			DataGridPro3.DataSource = dt;
			DataGridPro3.DataBind();
             
		}
		
		private void BindDataGridPro3(DateTime stdate)
		{      
			DataTable dt=new DataTable();
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Add("@stdate",SqlDbType.DateTime);
			myCommand.Parameters["@stdate"].Value=stdate;
			 
			// Equality on 预完工日 matches only lines whose stored value equals the parameter exactly,
			// time part included.
			myCommand.CommandText ="SELECT DISTINCT 销售订单_订单子表.预完工日, 物料档案_基本档案.物料编号,"+
									"物料档案_基本档案.物料名称, 基础信息_客户档案.客户简称, 销售订单_订单子表.销售订单号,"+
									"销售订单_订单子表.行号, 销售订单_订单子表.数量 AS 销售订单数量,"+
									"销售订单_订单子表.库存数量, 销售订单_订单子表.退货数量,"+
									"销售订单_订单子表.状态, 销售订单_订单子表.销售单位 AS 单位 "+
									"FROM "+
									"销售订单_订单子表 INNER JOIN 物料档案_控制档案 ON "+
									"销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 INNER JOIN "+
									"基础信息_客户档案 ON 销售订单_订单子表.客户编号 = "+
									"基础信息_客户档案.客户编号 INNER JOIN 物料档案_基本档案 ON "+
									"销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号 WHERE "+
									"(销售订单_订单子表.状态 IN ('OP', 'SH')) AND "+
									"(物料档案_控制档案.计划方法 = 'MPS') AND (销售订单_订单子表.预完工日 = @stdate)";
			SqlDataAdapter sda = new SqlDataAdapter();
			sda.SelectCommand = myCommand;

			try
			{
                sda.Fill(dt);
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
			myConnection.Close();
			// Same computed quantities as the other two modes; grid 3 shows both beside 客户简称.
			dt.Columns.Add("已交数量",System.Type.GetType("System.Single"),"库存数量 - 退货数量");
			dt.Columns.Add("未交数量",System.Type.GetType("System.Single"),"销售订单数量 - 库存数量 + 退货数量");

			DataGridPro3.DataSource = dt;
			DataGridPro3.DataBind();
		}
        #endregion

        /// <summary>
        /// Turns off single and multiple row selection on all three grids and adds one BoundColumn
        /// per header. Each header doubles as its DataField, so 单位 and 销售订单数量 depend on the AS
        /// aliases in the queries, and 已交数量 and 未交数量 depend on the computed columns.
        /// </summary>
        private void query03_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro2.Align = DataGridPro.GridAlign.Full;
			DataGridPro3.Align = DataGridPro.GridAlign.Full;

			
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro2.bAllowMultiSelection = false;
			DataGridPro3.bAllowMultiSelection = false;
			DataGridPro1.bAllowSelection = false;
			DataGridPro2.bAllowSelection = false;
			DataGridPro3.bAllowSelection = false;


			BoundColumn bc;
			string[] Headers={"行号","物料编号","物料名称","单位","销售订单数量","已交数量","未交数量","预完工日","状态"};
			
			int i;
            for(i=0;i<Headers.Length;i++)
			{
				bc= new BoundColumn();
				bc.HeaderText=Headers[i];
				bc.DataField=Headers[i];
			    DataGridPro1.theDataGrid.Columns.Add(bc);
			}

            string[] Headers2={"销售订单号","行号","单位","预完工日","销售订单数量","已交数量","未交数量","客户简称","状态"};
			
			int j;
            for(j=0;j<Headers2.Length;j++)
			{
				bc= new BoundColumn();
				bc.HeaderText=Headers2[j];
				bc.DataField=Headers2[j];
				DataGridPro2.theDataGrid.Columns.Add(bc);
			}

			// Grid 3 lists 物料名称 and 客户简称, which match the two extra joins in BindDataGridPro3.
			string[] Headers3={"销售订单号","行号","物料编号","物料名称","单位","销售订单数量","已交数量","未交数量","客户简称","状态"};
			
			int k;
			for(k=0;k<Headers3.Length;k++)
			{
				bc= new BoundColumn();
				bc.HeaderText=Headers3[k];
				bc.DataField=Headers3[k];
				DataGridPro3.theDataGrid.Columns.Add(bc);
			}
		}

	}
}
