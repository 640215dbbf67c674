/*
 * Shows the result of a range query in one of two grids: 预测单号 values in DataGridPro1, or 物料编号 with
 * 物料名称 in DataGridPro2. On first load it binds only an empty table. On a postback it takes a
 * three-part array from session under choosevalue-MpsCountPublicDialog01 and clears it. It then
 * picks the grid by the first element and queries with the other two elements as an inclusive
 * range. It also resets OrderNo-MpsCountquerydemand02 and submits the querydemand03 form in
 * frame03, and a click in either grid writes the mode and clicked value there and submits that
 * form again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.PlanManage.MpsCount
{
	/// <summary>
	/// querydemand02 的摘要说明。
	/// </summary>
	public class querydemand02 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected brametra.CustomControl.DataGridPro DataGridPro2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro2.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro2_OnSelectionChanged);
			// The first request gets only an empty grid. Data appears only after a postback that
			// finds the session array.
			if(!IsPostBack)
			{
				VirtualBind();
			}
			else
			{
				if (Session["choosevalue-MpsCountPublicDialog01"] != null)
				{
					// changestr needs at least three elements: mode, range start and range end.
					string[] changestr=(string[])Session["choosevalue-MpsCountPublicDialog01"];					
					// Cleared at once, so each range is consumed by one postback only.
					Session["choosevalue-MpsCountPublicDialog01"] = null;
					switch(changestr[0])
					{
						case "销售订单号码":
						{
							// Stores the mode with a null value before submitting frame03, so
							// querydemand03 sees the mode but no chosen row.
							Session["OrderNo-MpsCountquerydemand02"]=new string[2]{"销售订单号码", null};
							JSUtil.SubmitForm(this, "parent.frames['frame03'].querydemand03");
							
							BindDataGridPro1( changestr[1],changestr[2] );
							DataGridPro1.Visible=true;
							// Only the grid matching the mode stays visible.
							DataGridPro2.Visible=false;

							break;
						}
						case "物料编号":
						{
							Session["OrderNo-MpsCountquerydemand02"]=new string[2]{"物料编号", null};
							JSUtil.SubmitForm(this, "parent.frames['frame03'].querydemand03");
							
							BindDataGridPro2( changestr[1],changestr[2] );
							DataGridPro1.Visible=false;
							DataGridPro2.Visible=true;

							break;
						}
						// Any other mode changes nothing on this request, though the session array
						// is already cleared.
						default:
							break;
					}
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Init += new System.EventHandler(this.querydemand02_Init);
		}
		#endregion
		
		#region 方法集
		
		#region 窗体载入时虚拟绑定
		private void VirtualBind()
		{
			// The column name matches DataGridPro1's DataField, so the empty table binds and shows
			// only the header.
			DataTable dt=new DataTable();			
			dt.Columns.Add("预测单号");

			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();		
		
		}
		#endregion

		#region  绑定datagrid1-订单号
		private void BindDataGridPro1(string startno,string endno)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString =ConfigurationSettings.AppSettings["brametraSqlConnectionString"];
			myConnection.Open();
			
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			// Parameters are sized 9, so a longer value is cut to 9 characters. BETWEEN includes
			// both ends, so 'A001' to 'A005' returns both 'A001' and 'A005'.
			myCommand.Parameters.Add("@startno",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@endno",SqlDbType.NVarChar,9);
			myCommand.Parameters["@startno"].Value=startno;
			myCommand.Parameters["@endno"].Value=endno;
			// Keeps MPS-planned items whose 需求运算 is set and not 'N'. The first OR group drops rows
			// that have 令单形态 '6', 备注 'MRP' and a zero 净需求量. The second keeps '6' rows only when
			// 供需日期 is at or after today's midnight, since style 101 drops the time from getdate().
			// For example, a '6' row dated yesterday 23:00 is dropped, and one dated today 00:00
			// is kept.
			myCommand.CommandText ="SELECT DISTINCT 计划管理_供需展开.预测单号 FROM 计划管理_供需展开 INNER JOIN 物料档案_控制档案 ON 计划管理_供需展开.物料编号 = 物料档案_控制档案.物料编号 INNER JOIN 物料档案_基本档案 ON 物料档案_控制档案.物料编号 = 物料档案_基本档案.物料编号 WHERE (物料档案_控制档案.计划方法='MPS') AND (计划管理_供需展开.令单形态 <> '6' OR 计划管理_供需展开.备注 IS NULL OR 计划管理_供需展开.备注 <> 'MRP' OR 计划管理_供需展开.净需求量 <> 0 ) AND (物料档案_控制档案.需求运算 is not null AND 物料档案_控制档案.需求运算 <> 'N' ) AND (计划管理_供需展开.令单形态 <> '6' OR (计划管理_供需展开.令单形态 = '6' and 计划管理_供需展开.供需日期 >= convert(datetime,convert(char(12),getdate(),101))) ) AND (计划管理_供需展开.预测单号 BETWEEN @startno AND @endno) ";

		    
			// The alert shows the error; the opened connection is closed when this method
			// finishes, whether or not ExecuteReader succeeds.
			try
			{
				DataGridPro1.DataSource=myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro1.DataBind();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this, "取数据不成功!\n"+err.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
	
		#endregion

		#region  绑定datagrid2-物料号
		private void BindDataGridPro2(string startpart,string endpart)
		{
			SqlConnection myConnection = new SqlConnection();
			myConnection.ConnectionString = ConfigurationSettings.AppSettings["brametraSqlConnectionString"];
			myConnection.Open();
			
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myCommand.Parameters.Add("@startpart",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@endpart",SqlDbType.NVarChar,9);
			myCommand.Parameters["@startpart"].Value=startpart;
			myCommand.Parameters["@endpart"].Value=endpart;
			// Applies the same filters as BindDataGridPro1 but ranges over 物料编号. DISTINCT over
			// number and name gives one row per pair.
			myCommand.CommandText ="SELECT distinct 计划管理_供需展开.物料编号, 物料档案_基本档案.物料名称 FROM 计划管理_供需展开 INNER JOIN 物料档案_控制档案 ON 计划管理_供需展开.物料编号 = 物料档案_控制档案.物料编号 INNER JOIN 物料档案_基本档案 ON 物料档案_控制档案.物料编号 = 物料档案_基本档案.物料编号 where (计划管理_供需展开.令单形态 <> '6' OR 计划管理_供需展开.备注 is null OR 计划管理_供需展开.备注 <> 'MRP' OR   计划管理_供需展开.净需求量 <> 0 ) and (计划管理_供需展开.令单形态 <> '6' OR  (计划管理_供需展开.令单形态 = '6' and 计划管理_供需展开.供需日期 >= convert(datetime,convert(char(12),getdate(),101)))) and  物料档案_控制档案.需求运算 is not null AND  物料档案_控制档案.需求运算 <> 'N'  and 物料档案_控制档案.计划方法='MPS' AND (计划管理_供需展开.物料编号 BETWEEN @startpart AND @endpart) ";

			try
			{
				DataGridPro2.DataSource=myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				DataGridPro2.DataBind();
			}
			catch(Exception err)
			{
				JSUtil.Alert(this, "取数据不成功!\n"+err.ToString());
			}
			finally
			{
				myConnection.Close();
			}
		}
		#endregion
		
		#endregion

		#region DataGridPro选择模式下选项发生变化事件函数

		#region datagridpro1选项发生变化店家函数
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] colStore=new string[2]; 
			// Session is written only when a row is selected.
			if (DataGridPro1.SelectedItemCount==0) return;
			colStore[0]="销售订单号码";
			// The index is reduced modulo the grid's PageSize, so index 12 with PageSize 10 reads
			// Items[2]. The mode name and that value go to session before frame03's form is
			// submitted.
			colStore[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro1.theDataGrid.PageSize].Cells[0]);
			Session.Add("OrderNo-MpsCountquerydemand02",colStore);
			JSUtil.SubmitForm(this, "parent.frames['frame03'].querydemand03");
		}
		#endregion

		#region datagridpro2选择模式下选项发生变化事件函数
		private void DataGridPro2_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			string[] colStore=new string[2]; 
			if (DataGridPro2.SelectedItemCount==0) return;
			colStore[0]="物料编号";
			// Same flow as the DataGridPro1 handler, but with the 物料编号 mode, so querydemand03 is
			// told the value is an item number.
			colStore[1]=DataGridPro1.GetCellValue(DataGridPro2.theDataGrid.Items[iMouseClickedRowIndex % DataGridPro2.theDataGrid.PageSize].Cells[0]);
			Session.Add("OrderNo-MpsCountquerydemand02",colStore);
			JSUtil.SubmitForm(this, "parent.frames['frame03'].querydemand03");
			
		}
		#endregion
		#endregion

		private void querydemand02_Init(object sender, System.EventArgs e)
		{
			// Columns are added at Init, before Load binds. DataGridPro1 shows header 销售订单号 over
			// DataField 预测单号, the column that both VirtualBind and BindDataGridPro1 return.
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.Align=DataGridPro.GridAlign.Full;

			DataGridPro2.DisplayArrowMark=true;
			DataGridPro2.Align=DataGridPro.GridAlign.Full;
						
			BoundColumn	adc=new BoundColumn();
			adc.HeaderText="销售订单号";
			adc.DataField="预测单号";
			DataGridPro1.theDataGrid.Columns.Add(adc);
			
			adc=new BoundColumn();
			// DataGridPro2's two DataFields must match the two columns BindDataGridPro2 selects.
			adc.HeaderText="物料编号";
			adc.DataField="物料编号";
			DataGridPro2.theDataGrid.Columns.Add(adc);
			
			adc=new BoundColumn();
			adc.HeaderText="物料名称";
			adc.DataField="物料名称";
			DataGridPro2.theDataGrid.Columns.Add(adc);
			
		}
	}
}
