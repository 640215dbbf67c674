/*
 * Lists vehicle repair records entered by the current user, joining the repair table to 协同办公_事务登记
 * on 登记序号 and to the vehicle register on 车辆序号 for the plate number. Columns are added to the
 * DataGridPro grid during Init. Page_Load loads all of the user's records on a first request and
 * then handles a one-shot Session["Event"] command: "ShowAll" reloads, and "Filter" adds the
 * condition from Session["EventArg"]. The loaded table is kept in the DTable field and in
 * ViewState.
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
	/// main_service 的摘要说明。
	/// </summary>
	public class main_service : System.Web.UI.Page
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

			// This runs on postbacks too, and removing Event before acting keeps a command from
			// repeating on later requests.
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

			string strSQL = " select   协同办公_车辆登记表.号牌号码 ,协同办公_车辆维修登记.维修日期 , ";
			strSQL +=" 协同办公_车辆维修登记.修理项目 , 协同办公_车辆维修登记.修理费用  , 协同办公_事务登记.登记人  " ;
			strSQL +=" from 协同办公_车辆维修登记  ,协同办公_事务登记  , 协同办公_车辆登记表 "  ;
			strSQL += " where   协同办公_车辆维修登记.登记序号 = 协同办公_事务登记.登记序号  and " ;
			strSQL += " 协同办公_车辆登记表.车辆序号 =  协同办公_车辆维修登记.车辆序号" ;		
			// Rows are limited to those whose 登记人 equals Session["uid"], with single quotes
			// doubled so the value stays inside the SQL literal.
			strSQL += "  and   协同办公_事务登记.登记人='"+Convert.ToString(Session["uid"]).Replace("'","''")+"' "  ;

			DBZenberia db = new DBZenberia();
			// The EventArg filter goes with db's select command through DBUtil.ParameterizeFilter
			// and is appended in parentheses, ANDed with the join and user conditions.
			strSQL = strSQL +" and   ( " +DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),db.theSqlSelectCommand)+" )  " ;

			db.ExecuteSelectCommand(strSQL,"车辆类型表");
			DTable = db.theDataSet.Tables["车辆类型表"];
			// An empty result leaves the earlier ViewState table in place, but the grid is still
			// rebound to it.
			if(DTable.Rows.Count>0)
			{			
				ViewState["DTable"] = DTable;
				DataGridShow( DTable);
			}
			else
				DataGridShow( DTable);			

		}

		/// <summary>
		/// 初始化
		/// </summary>
		private void Table_Init()
		{
			string strSQL = " select   协同办公_车辆登记表.号牌号码 ,协同办公_车辆维修登记.维修日期 , ";
			strSQL +=" 协同办公_车辆维修登记.修理项目 , 协同办公_车辆维修登记.修理费用  , 协同办公_事务登记.登记人  " ;
			strSQL +=" from 协同办公_车辆维修登记  ,协同办公_事务登记  ,协同办公_车辆登记表 "  ;
			strSQL += " where   协同办公_车辆维修登记.登记序号 = 协同办公_事务登记.登记序号   and " ;
			strSQL += " 协同办公_车辆登记表.车辆序号 =  协同办公_车辆维修登记.车辆序号" ;		
			// This is the same user restriction as in filter_Table, so both load paths show only
			// the current user's records.
			strSQL += "  and   协同办公_事务登记.登记人='"+Convert.ToString(Session["uid"]).Replace("'","''")+"' "  ;

			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"协同办公_车辆登记表");

			if(DTable!=null)
			{
				DTable.Clear();
			}
			DTable=db.theDataSet.Tables["协同办公_车辆登记表"];
			DataGridShow( DTable);
			ViewState.Add("DTable",DTable);
		}

		private void DataGridShow(DataTable DT)
		{		
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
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
			this.Init += new System.EventHandler(this.main_service_Init);
		}
		#endregion

		#region 创建列
		private void main_service_Init(object sender, System.EventArgs e)
		{
            
			// Each name is both header and DataField, so it must match a column name selected by
			// the queries.
			string[] widgetName=new string[]{"号牌号码" ,"维修日期","修理项目",
												 "修理费用" ,"登记人" }  ;	
		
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
