/*
 * Lists the replies to one meeting notice from the users expected to attend, in a grid. On first
 * load the meeting number from the request and the attendee list from MeetingData.CharHandle are
 * kept in ViewState, and every reply is shown. An "action" request value then picks a full
 * listing, a keyword search or a filter, and the last two read their term from
 * Session["EventArg"]. Each query fills a named table in ff_database's dataset, which ShowDataGrid
 * binds, and ItemDataBound turns status codes into text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.Meeting
{
	/// <summary>
	/// Meeting_query_answer_below 的摘要说明。
	/// </summary>
	public class Meeting_query_answer_below : System.Web.UI.Page
	{
		#region 控件声明
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		#endregion
		
        #region 私有成员
         
        /// <summary>
        /// Shared by every query method: each fills a named table in theDataSet, and ShowDataGrid
        /// then reads that table.
        /// </summary>
        protected DBZenberia ff_database = new DBZenberia ();
        #endregion
        
        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				// int.Parse throws if MeetingNO is missing or not numeric.
				ViewState["MeetingNO"] = Request["MeetingNO"];
				// The result is put as-is inside "in (...)" clauses, so it must already be a SQL
				// value list.
				ViewState["Attendence"] = MeetingData.CharHandle(int.Parse(Request["MeetingNO"]));
				ShowAll();
			}

			// This also runs on the first load, so ShowAll can be followed by a second query that
			// binds the grid again.
			if(Request["action"]!=null)
			{
				switch(Request["action"])  
				{
					case "ShowAll":
					
						ShowAll();
						break;
					case "Search":
						
						ShowSearchResult();
						break;
					case "Filter":
						
						ShowFilterResult();
						break;
				}
				JSUtil.ExecuteBlock(this,"document.forms[0].action='Meeting_query_answer_below.aspx'");
			}
		}
    
        #endregion
        
        #region 自定义成员
        private void ShowSearchResult()
        {
            // The one escaped term fills all four LIKE patterns, so a row matches when any of the
            // four columns contains it.
            string sql=" select 用户帐号 AS 应出席人,出席标记 AS 是否出席, 回复时间,回复说明 from 协同办公_会议通知回复" + 
                " " +
                " where (会议序号={0}) AND (用户帐号 in ({1}) )" +
                " and ( 用户帐号 like '%{2}%' or 出席标记 like '%{3}%' or 回复时间 like '%{4}%' or 回复说明 like '%{5}%') ORDER BY 用户帐号";
              // ToString throws if the session value was never set; doubling single quotes keeps
              // the term inside its string literal.
              string sArg=Session["EventArg"].ToString().Replace("'","''");
              string sqlstring=string.Format(sql,int.Parse(ViewState["MeetingNO"].ToString()), ViewState["Attendence"].ToString(),sArg,sArg,sArg,sArg);
              ff_database.ExecuteSelectCommand(sqlstring,"result");
              ShowDataGrid(ff_database.theDataSet.Tables["result"]);

        }

        private void ShowFilterResult()
        {
            string sql=" select 用户帐号 AS 应出席人 ,出席标记 AS 是否出席, 回复时间,回复说明 from 协同办公_会议通知回复 " +  
                " where (会议序号={1}) AND (用户帐号 in ({2}) ) and ( {0} ) ORDER BY 用户帐号";
          
            // The placeholders are out of order: {0} is the filter built by
            // DBUtil.ParameterizeFilter, {1} is the meeting number and {2} is the attendee list.
            string sqlstring=string.Format(sql,DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand),int.Parse(ViewState["MeetingNO"].ToString()), ViewState["Attendence"].ToString());
            ff_database.ExecuteSelectCommand(sqlstring,"filterresult");
            ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);
        }

        private void ShowDataGrid(System.Data.DataTable DT)
        {
            DataGridPro1.DataSource=DT;
            DataGridPro1.DataBind();	
			//**格式化
			for(int k=0;k<DT.Rows.Count;k++)
			{
				// Each bound row gets a height of 22 and centred text after binding.
				DataGridPro1.theDataGrid.Items[k].Height=Unit.Parse("22");
				DataGridPro1.theDataGrid.Items[k].Style.Add("TEXT-ALIGN","center");
			}
        }
        
        private void ShowAll()
        {
            string sqlstring=string.Format("select 用户帐号 AS 应出席人 ,出席标记 AS 是否出席, 回复时间,回复说明 from 协同办公_会议通知回复 where 用户帐号 in ({0}) AND 会议序号={1} ORDER BY 用户帐号", ViewState["Attendence"].ToString(),int.Parse(ViewState["MeetingNO"].ToString()));
            ff_database.ExecuteSelectCommand(sqlstring,"result");
            ShowDataGrid(ff_database.theDataSet.Tables["result"]);

        }

		//**回复内容
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cells[1] holds the 是否出席 column: 0 becomes "not replied", 1 "attends" and 2 "absent",
			// and any other value stays as it is.
			if(e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				switch(e.Item.Cells[1].Text)
				{
					case "0" :
						e.Item.Cells[1].Text="未回复";	
						break;
					case "1" :
						e.Item.Cells[1].Text="出席";
						break;
					case "2" :
						e.Item.Cells[1].Text="不出席";
						break;
				}
			}
		}

		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so that the Init handler is attached before
			// base.OnInit raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            
			


			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Meeting_query_answer_below_Init);

		}
		#endregion

		private void Meeting_query_answer_below_Init(object sender, System.EventArgs e)
		{
			//格式化表格
			DataGridPro1.szColumnsWidth="150,80,150,400";
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.TruncateLength=1000;
			DataGridPro1.theDataGrid.ItemDataBound+=new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// These names must match the aliases in the select statements, because each
			// BoundColumn binds by column name, and the four widths above follow the same order.
			string[] sColumns={"应出席人","是否出席","回复时间","回复说明"};
			for(int i=0;i<=sColumns.GetUpperBound(0);i++)
			{
				  BoundColumn boundColumn=new BoundColumn();
				  boundColumn.HeaderText=sColumns[i];
				  boundColumn.DataField=sColumns[i];
				  boundColumn.HeaderStyle.CssClass="CommonCenter";
				  DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			 }
		}
	}
}
