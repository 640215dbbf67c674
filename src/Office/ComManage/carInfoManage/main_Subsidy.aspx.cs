/*
 * Shows vehicle mileage subsidy rows in a DataGridPro grid, joining the subsidy table to the
 * vehicle register on 车辆序号 to get the plate number. Columns are added during Init. Page_Load then
 * loads every row on a first request and afterwards handles a one-shot Session["Event"] command:
 * "ShowAll" reloads everything, and "Filter" reruns the query with the condition held in
 * Session["EventArg"]. Each load leaves its table in the DTable field and in ViewState.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// main_Subsidy 的摘要说明。
	/// </summary>
	public class main_Subsidy : System.Web.UI.Page
	{
		#region 声明

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.DataTable DTable;

		#endregion

		#region 事件处理函数

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Table_Init();				
			}

			// This check runs on postbacks too, and Event is removed before acting so a command
			// runs only once. A first request that also carries ShowAll runs Table_Init twice.
			if(Session["Event"]  == null)
			{
				return;				
			}
			switch(Session["Event"].ToString())
			{
				case "ShowAll":
					Session.Remove("Event");
					Table_Init();
					break;
				case "Filter":
					Session.Remove("Event");
					// Without EventArg the Filter command is still consumed but the grid stays as
					// it was.
					if(Session["EventArg"] !=null)
					{
						filter_Table();
						Session.Remove("EventArg");
					}
					break;
			}
		}

		#endregion 
		/// <summary>
		/// 记录筛选
		/// </summary>
		private void filter_Table()
		{

            string strSQL = " select 协同办公_车辆登记表.号牌号码 ,协同办公_车辆里程补贴.年月, 协同办公_车辆里程补贴.里程数合计 ,协同办公_车辆里程补贴.补贴金额合计, 协同办公_车辆里程补贴.夜班补贴合计 ,  ";
            strSQL += "       协同办公_车辆里程补贴.补贴金额合计 + 协同办公_车辆里程补贴.夜班补贴合计 as 总计  ";
            strSQL += "       from 协同办公_车辆里程补贴  ,协同办公_车辆登记表         ";
            strSQL += "       where 协同办公_车辆登记表.车辆序号 =  协同办公_车辆里程补贴.车辆序号" ;		
			DBZenberia db = new DBZenberia();
			// The session filter text is passed with db's select command to
			// DBUtil.ParameterizeFilter, and the result is appended in parentheses so it is ANDed
			// with the join condition.
			strSQL = strSQL +"       and   ( " +DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand)+" )  " ;

			db.ExecuteSelectCommand(strSQL,"车辆类型表");
			DTable = db.theDataSet.Tables["车辆类型表"];
			// ViewState is refreshed only when rows are found, so an empty result keeps the
			// earlier stored table, while the grid is bound either way.
			if(DTable.Rows.Count>0)
			{			
				ViewState["DTable"] = DTable;
				DataGridShow( DTable);
			}
			else
				DataGridShow( DTable);			
		}

		private void DataGridShow(DataTable DT)
		{		
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 初始化
		/// </summary>
		private void Table_Init()
		{
            string strSQL = " select 协同办公_车辆登记表.号牌号码 , 协同办公_车辆里程补贴.年月, 协同办公_车辆里程补贴.里程数合计 ,协同办公_车辆里程补贴.补贴金额合计, 协同办公_车辆里程补贴.夜班补贴合计 ,  ";
            strSQL += "       协同办公_车辆里程补贴.补贴金额合计 + 协同办公_车辆里程补贴.夜班补贴合计 as 总计  ";
            strSQL += "       from 协同办公_车辆里程补贴  ,协同办公_车辆登记表         ";
            strSQL += "      where     协同办公_车辆登记表.车辆序号 =  协同办公_车辆里程补贴.车辆序号" ;		


			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"协同办公_车辆里程补贴");

			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable=db.theDataSet.Tables["协同办公_车辆里程补贴"];
			DataGridShow( DTable);
			ViewState.Add("DTable",DTable);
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
			this.Init += new System.EventHandler(this.main_Subsidy_Init);
		}
		#endregion

		#region 创建列
		private void main_Subsidy_Init(object sender, System.EventArgs e)
		{
            
            // Each name serves as both header and DataField, so it must match a column the queries
            // return, including the 总计 alias.
            string[] widgetName = new string[] { "号牌号码", "年月", "里程数合计", 
												 "补贴金额合计" ,"夜班补贴合计", "总计" }  ;	
		
			BoundColumn dgc;
			for(int i=0;i<widgetName.Length;i++)
			{
				dgc = new BoundColumn();
				dgc.HeaderText = widgetName[i];
				dgc.DataField = widgetName[i];
				DataGridPro1.theDataGrid.Columns.Add(dgc) ;
			}	
		}
		#endregion 
	}
}
