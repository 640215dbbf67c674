/*
 * Lists sales order data in one of three grids (order numbers, material numbers with names, or
 * planned completion dates) and passes the chosen key to the query03 frame. Rows come only from
 * order lines with status 'OP' or 'SH' whose material has 计划方法 'MPS'. On postback, Page_Load
 * consumes a three-string range from session key choosevalue-query0401, shows the matching grid
 * and stores a reset entry under selectdata_query02. It then calls JSUtil.SubmitForm with the
 * query03 frame path and runs the range query. A click in a grid replaces that entry with the
 * grid's label and the clicked row's first cell, and query03 reads and clears the entry on its own
 * postback.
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
	/// query02 的摘要说明。
	/// </summary>
	public class query02 : System.Web.UI.Page
	{  
        /// <summary>
        /// One grid per query mode; each handled mode in Page_Load shows its own grid and hides the
        /// other two.
        /// </summary>
        protected brametra.CustomControl.DataGridPro DataGridPro1 ;
		protected brametra.CustomControl.DataGridPro DataGridPro2 ;
		protected brametra.CustomControl.DataGridPro DataGridPro3 ;
      
		private void Page_Load(object sender, System.EventArgs e)
		{ 
            // Handlers are attached on every request, postbacks included, before any range binding
            // below.
            DataGridPro1.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro2.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro2_OnSelectionChanged);
			DataGridPro3.functionSelectedIndexChangedEventHandler +=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro3_OnSelectionChanged);

			if(!IsPostBack) 
			{ 
                VirtualBind();
            }

            else
            { 
                // The entry holds [label, start, end]. It is cleared at once, so a later postback
                // such as a grid click does not rerun the same range query.
                if(Session["choosevalue-query0401"]!=null)
				{   
                    string[] arrtemp=(string[])Session["choosevalue-query0401"];
                    Session["choosevalue-query0401"]=null;

                    // The incoming label 销售订单号码 is mapped to the key 销售订单号 that query03 switches
                    // on, while the other two labels pass through unchanged. An unknown label
                    // falls to default and changes nothing.
                    switch(arrtemp[0])
					{   case "销售订单号码":
                            
							(DataGridPro1).Visible = true;
							(DataGridPro2).Visible = false;
							(DataGridPro3).Visible = false;
                            // A null second element makes query03 bind its empty, header-only
                            // table for this mode, which clears detail left from an earlier
                            // selection.
                            Session.Add("selectdata_query02",new string[]{"销售订单号",null});
                            JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
							
                            BindDataGridPro1(arrtemp[1],arrtemp[2]);
						break;
                    	case "物料编号":
							(DataGridPro1).Visible = false;
							(DataGridPro2).Visible = true;
							(DataGridPro3).Visible = false;
                            Session.Add("selectdata_query02",new string[]{"物料编号",null});
                            JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
                            BindDataGridPro2(arrtemp[1],arrtemp[2]);
						break;
                        case "完工日期":
							(DataGridPro1).Visible = false;
							(DataGridPro2).Visible = false;
							(DataGridPro3).Visible = true;
                            Session.Add("selectdata_query02",new string[]{"完工日期",null});
                            JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
                            // Both bounds go through DateTime.Parse, so a bound that is not a date
                            // raises FormatException out of Page_Load before any query runs.
                            BindDataGridPro3(DateTime.Parse(arrtemp[1]),DateTime.Parse(arrtemp[2]));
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
			this.Init += new System.EventHandler(this.query02_Init);
		}
		#endregion

        /// <summary>
        /// First-load placeholder: binds a column-only DataTable so grid 1 renders its header with
        /// no rows, and hides the other two grids.
        /// </summary>
        private void VirtualBind()
		{
            string[] Headers={"销售订单号"};
			int i;
			DataTable dt=new DataTable();
			for(i=0;i<Headers.Length;i++)
				dt.Columns.Add(Headers[i]);
			DataGridPro1.DataSource = dt;
			DataGridPro1.DataBind();
           
			(this.DataGridPro2).Visible = (this.DataGridPro3).Visible= false;
		}

        #region 输出销售订单号
        //返回被选中的数据
		private void BindDataGridPro1(string startno,string endno)
		{    
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
            SqlCommand myCommand = new SqlCommand(null,myConnection);
            myConnection.Open();
             
			// With a fixed size of 9, a longer value is cut to 9 characters when sent. BETWEEN
			// includes both ends, so startno equal to endno returns just that order if it
			// qualifies.
			myCommand.Parameters.Add("@startno",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@endno",SqlDbType.NVarChar,9);
			myCommand.Parameters["@startno"].Value=startno;
			myCommand.Parameters["@endno"].Value=endno;
            // DISTINCT gives each order number once, even when the order has several qualifying
            // lines.
            myCommand.CommandText="SELECT DISTINCT 销售订单_订单子表.销售订单号 FROM 销售订单_订单子表 INNER JOIN 物料档案_控制档案 ON 销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.计划方法 = 'MPS') AND (销售订单_订单子表.状态 IN ('OP','SH')) AND (销售订单_订单子表.销售订单号 BETWEEN @startno AND @endno) ";

			try
			{	DataGridPro1.DataSource = myCommand.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
            myConnection.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{     
			string[] temp=new string[2];
            

			// With nothing selected, no entry is stored and SubmitForm is not called.
			if(DataGridPro1.SelectedItemCount == 0)
			{
				return;
			}
           
			temp[0]="销售订单号";

			// Get the id of the selected item
			temp[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.theDataGrid.PageSize].Cells[0]);
			
            // Session.Add overwrites an existing selectdata_query02 entry, so only the latest
            // click is left for query03.
            Session.Add("selectdata_query02",temp);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
		}
        #endregion

        #region 输出销售订单的订货料号
        //返回被选中的数据
		private void BindDataGridPro2(string startpart,string endpart)
		{      
              
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
            SqlCommand myCommand = new SqlCommand(null,myConnection);
            myConnection.Open();
             
			// nvarchar sized from each value here, while query03 sends a single material number
			// as nvarchar(20); the bounds are passed whole.
			myCommand.Parameters.Add("@startpart",SqlDbType.NVarChar);
			myCommand.Parameters.Add("@endpart",SqlDbType.NVarChar);
			myCommand.Parameters["@startpart"].Value=startpart;
			myCommand.Parameters["@endpart"].Value=endpart;
			 
            // The join to 物料档案_基本档案 supplies the name column, and DISTINCT yields one row per
            // material number and name pair.
            myCommand.CommandText="SELECT DISTINCT 销售订单_订单子表.物料编号, 物料档案_基本档案.物料名称 FROM 销售订单_订单子表 INNER JOIN 物料档案_基本档案 ON 销售订单_订单子表.物料编号 = 物料档案_基本档案.物料编号 INNER JOIN 物料档案_控制档案 ON 销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 WHERE (销售订单_订单子表.状态 IN ('OP', 'SH')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (销售订单_订单子表.物料编号 BETWEEN @startpart AND @endpart) ";			                    

			try
			{   DataGridPro2.DataSource = myCommand.ExecuteReader();
                DataGridPro2.DataBind();
            }
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
			myConnection.Close();
		}

		/// <summary>
		/// Sends the clicked row's material number, which query03 matches exactly with an
		/// nvarchar(20) parameter.
		/// </summary>
		private void DataGridPro2_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{      
			string[] temp=new string[2];
			if(DataGridPro2.SelectedItemCount == 0)
			{
				return;
			}
			
			temp[0]="物料编号";
			// Get the id of the selected item
			temp[1]=DataGridPro2.GetCellValue(DataGridPro2.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro2.theDataGrid.PageSize].Cells[0]);
		
            Session.Add("selectdata_query02",temp);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
		}
        #endregion 

        #region 输出销售订单的预完成日期
        /// <summary>
        /// Lists the distinct 预完工日 values inside the inclusive range; Page_Load has already parsed
        /// both bounds into DateTime.
        /// </summary>
        private void BindDataGridPro3(DateTime startdate,DateTime enddate)
		{      
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Add("@startdate",SqlDbType.DateTime);
			myCommand.Parameters.Add("@enddate",SqlDbType.DateTime);
			myCommand.Parameters["@startdate"].Value=startdate;
			myCommand.Parameters["@enddate"].Value=enddate;
           
            myCommand.CommandText="SELECT DISTINCT 销售订单_订单子表.预完工日 FROM 销售订单_订单子表 INNER JOIN 物料档案_控制档案 ON 销售订单_订单子表.物料编号 = 物料档案_控制档案.物料编号 WHERE (销售订单_订单子表.状态 IN ('OP', 'SH')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (销售订单_订单子表.预完工日 BETWEEN @startdate AND @enddate) ";

			try
			{
                DataGridPro3.DataSource = myCommand.ExecuteReader();
                DataGridPro3.DataBind();
			}
			catch(Exception ex)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+ex.ToString());
			}
			myConnection.Close();
		}
		 
		private void DataGridPro3_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{      
			string[] temp=new string[2];
			if(DataGridPro3.SelectedItemCount == 0)
			{
				return;
			}
			// query03 feeds this cell text to DateTime.Parse and compares it with = against 预完工日,
			// so only lines whose stored value equals the parsed value are listed.
			temp[0]="完工日期";
			// Get the id of the selected item
			temp[1]=DataGridPro3.GetCellValue(DataGridPro3.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro3.theDataGrid.PageSize].Cells[0]);
           
            Session.Add("selectdata_query02",temp);
			JSUtil.SubmitForm(this,"parent.frames['frame03'].query03");
		}
        #endregion
		
		/// <summary>
		/// Runs in Init, before Page_Load, so each grid has its bound columns before any DataBind.
		/// Each DataField must match a query column name; grid 3 shows the header 完工日期 over the
		/// field 预完工日.
		/// </summary>
		private void query02_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.DisplayArrowMark = true;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro2.DisplayArrowMark = true;
			DataGridPro2.Align = DataGridPro.GridAlign.Full;
			DataGridPro3.DisplayArrowMark = true;
			DataGridPro3.Align = DataGridPro.GridAlign.Full;

			BoundColumn bc= new BoundColumn();
            bc.HeaderText="销售订单号";
			bc.DataField="销售订单号";
			DataGridPro1.theDataGrid.Columns.Add(bc);
            
            
			bc= new BoundColumn();
			bc.HeaderText="物料编号";
			bc.DataField="物料编号";
			DataGridPro2.theDataGrid.Columns.Add(bc);
			bc= new BoundColumn();
			bc.HeaderText="物料名称";
			bc.DataField="物料名称";
			DataGridPro2.theDataGrid.Columns.Add(bc);

   
			bc= new BoundColumn();
			bc.HeaderText="完工日期";
			bc.DataField="预完工日";
			DataGridPro3.theDataGrid.Columns.Add(bc);	
		}
		
	}
}
