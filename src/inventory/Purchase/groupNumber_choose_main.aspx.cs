/*
 * Backs the lower frame of a batch picker. It lists rows of 仓储库存_物料数量 in a single-select grid,
 * each with the earliest 有效日期 for the same 物料编号 and 批次编号 in 仓储库存_批号备注主表. Requests without a user
 * id are sent to the login page. The Init handler builds the columns from strs, and Page_Load
 * loads all rows once and then runs any pending Session["Event"] query. A click posts the first
 * cell to groupNumber_choose_top, and a double click stores it in Session["thingNumber"] and
 * closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// groupNumber_choose_main 的摘要说明。
	/// </summary>
	public class groupNumber_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//访问合法性检测
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				// Redirect with the default argument already ends the response, so the following
				// lines are not reached.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!(this.Page.IsPostBack))
			{
				//更新WHERE
				if (Session["strWhere"]!=null)
					ViewState["strWhere"] = Session["strWhere"];
				else ViewState["strWhere"] = "";
								
				ShowAll(ViewState["strWhere"].ToString());
			}
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}
		private void ShowSearchResult(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			// The fourth column is a correlated subquery: for each stock row it takes the minimum
			// date over note rows with the same material and batch. It is NULL when no note row
			// matches.
			objCommand.CommandText = "Select  批次编号,现有数量,分配数量,有效日期=(select  min(有效日期) from 仓储库存_批号备注主表  where 仓储库存_物料数量.物料编号=仓储库存_批号备注主表.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_批号备注主表.批次编号 )  from  仓储库存_物料数量 where (";
			objCommand.CommandText +=strs[0]+" like @EventArg";

			// Runs i = 1 and 2, so strs[0] to strs[2] take the LIKE test. strs[3] names the
			// subquery alias, which a WHERE clause cannot reference.
			for(int i=1; i<strs.GetUpperBound(0);i++) 
				objCommand.CommandText +=" or  "+strs[i]+" like @EventArg";			
			objCommand.CommandText +=")";
			objCommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));

			// strWhere is appended after "and" without parentheses.
			if (strWhere!="") objCommand.CommandText += "  and  "+strWhere;
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowFilterResult(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			objCommand.CommandText = "Select  批次编号,现有数量,分配数量,有效日期=(select  min(有效日期) from 仓储库存_批号备注主表  where 仓储库存_物料数量.物料编号=仓储库存_批号备注主表.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_批号备注主表.批次编号 )  from  仓储库存_物料数量 ";
			// Session["EventArg"] is SQL condition text here. For example, "a=1" with strWhere
			// "b=2" gives "where (a=1)  and  b=2".
			objCommand.CommandText +=" where (" + Session["EventArg"].ToString() + ")";
			if (strWhere!="") objCommand.CommandText += "  and  "+strWhere;
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowAll(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			objCommand.CommandText ="Select  批次编号,现有数量,分配数量,有效日期=(select  min(有效日期) from 仓储库存_批号备注主表  where 仓储库存_物料数量.物料编号=仓储库存_批号备注主表.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_批号备注主表.批次编号 )  from  仓储库存_物料数量 ";
			if (strWhere!="") objCommand.CommandText +=" where  "+ strWhere;
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// -1 means no row is selected, and the marker {*null*} then clears the top page's
			// selection.
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			if(iRow==-1) 
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].groupNumber_choose_top.action=\"groupNumber_choose_top.aspx?SelectionNumber={*null*}\";" +
					"\n parent.frames[\"frame_top\"].groupNumber_choose_top.submit()");
				return;
			}
			string sel = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[0].Text; 
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].groupNumber_choose_top.action=\"groupNumber_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(sel) +"\";" +
				"\n parent.frames[\"frame_top\"].groupNumber_choose_top.submit()");
		}
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Uses the grid's selection, not the double-clicked row arguments.
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			string sel = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[0].Text; 
			Session.Add("thingNumber",sel);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.groupNumber_choose_main_Init);
		}
		#endregion
		protected string[] strs;
		/// <summary>
		/// Runs on every request, so strs and the columns exist before Page_Load. No widths or
		/// ItemDataBound handler are set here.
		/// </summary>
		private void groupNumber_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			if (! Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}			
			strs = new string[4];
			strs[0]="批次编号";
			strs[1]="现有数量";
			strs[2]="分配数量";
			strs[3]="有效日期";
			for(int iArrayCol=0; iArrayCol<= strs.GetUpperBound(0);iArrayCol++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[iArrayCol];
				boundColumn.DataField = strs[iArrayCol];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}	
		}


	}
}
