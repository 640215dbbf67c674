/*
 * Lists batches from 仓储库存_物料数量 in a single-select DataGridPro, with the earliest 有效日期 per material
 * and batch. The Init handler builds four bound columns whose DataField names match the query
 * aliases; Page_Load shows all rows on first load, limited by a Session strWhere kept in
 * ViewState. Later loads react to Session Event: ShowAll or Search reruns the query and clears
 * Event. Selecting a row posts its batch number to the top frame via the SelectionNumber query
 * string; double-clicking stores it in Session thingNumber and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Quality.Productiontask
{
	/// <summary>
	/// create_groupnumber_choose_main 的摘要说明。
	/// </summary>
	public class create_groupnumber_choose_main: System.Web.UI.Page
	{ 
		/// <summary>
		/// Binds straight from the open reader, so callers keep reader and connection open until
		/// this returns.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}


		//当datagrid的选择发生变化
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With multi-selection off this is the single selected row, or -1 when none is
			// selected.
			int iFirstSelectedIndex=DataGridPro1.GetFirstSelectedItemIndex();
			if(iFirstSelectedIndex==-1)
			{
				// {*null*} tells the top frame nothing is selected, so it drops its stored number
				// and disables 确定.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_groupnumber_choose_top.action=\"create_groupnumber_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].create_groupnumber_choose_top.submit()");
			}
			else
			{
				// Cell 0 is the 批次编号 column, the first added at init; it is URL-encoded because it
				// goes into the query string.
				string thingNumber=DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].create_groupnumber_choose_top.action=\"create_groupnumber_choose_top.aspx?SelectionNumber="+Server.UrlEncode(thingNumber)+"\";\n parent.frames[\"frame_top\"].create_groupnumber_choose_top.submit()");
			}
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			int iFirstSelectedIndex=DataGridPro1.GetFirstSelectedItemIndex();
			// The opener receives the number through Session thingNumber once returnValue is set
			// and the window closes.
			string thingNumber=DataGridPro1.theDataGrid.Items[iFirstSelectedIndex].Cells[0].Text;
			Session.Add("thingNumber",thingNumber);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void ShowAll(string strWhere)
		{
			SqlCommand mycomm=new SqlCommand();
			mycomm.Connection=this.sqlConnection1;
			// The subquery takes the earliest 有效日期 for the same 物料编号 and 批次编号; an empty strWhere
			// adds no where clause.
			mycomm.CommandText="Select  批次编号,现有数量 as 现存量 ,分配数量 as 提配量 ,有效日期=(select  min(有效日期) from 仓储库存_批号备注主表  where 仓储库存_物料数量.物料编号=仓储库存_批号备注主表.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_批号备注主表.批次编号 )  from  仓储库存_物料数量 " ;
			if(strWhere!="")
			{
				mycomm.CommandText=mycomm.CommandText+ " where  "  + strWhere;
			}
			
			//执行条件搜索。
			sqlConnection1.Open();
			SqlDataReader dreader=mycomm.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		

		private void ShowSearchResult(string strWhere)
		{
			SqlCommand mycomm=new SqlCommand();
			mycomm.Connection=this.sqlConnection1;
			mycomm.CommandText="Select  批次编号,现有数量 as 现存量 ,分配数量 as 提配量 , 有效日期=(select  min(有效日期) from 仓储库存_批号备注主表  where 仓储库存_物料数量.物料编号=仓储库存_批号备注主表.物料编号 and 仓储库存_物料数量.批次编号=仓储库存_批号备注主表.批次编号 )  from  仓储库存_物料数量 where (" ;
			// strs[0] is 批次编号, so the pattern is matched against the batch number and both
			// quantities; for EventArg 12 the parameter is %12%. Session EventArg must be set or
			// ToString throws.
			mycomm.CommandText=mycomm.CommandText + strs[0] + " like @EventArg" ;
			mycomm.CommandText=mycomm.CommandText + " or  现有数量  like @EventArg" ;
			mycomm.CommandText=mycomm.CommandText + " or 分配数量  like @EventArg" ;
			mycomm.CommandText+=")";
			mycomm.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+ Session["EventArg"].ToString()+"%";
			if(strWhere!="")
			{
				// Appended after the closing parenthesis, so strWhere limits all three
				// alternatives.
				mycomm.CommandText=mycomm.CommandText+ "  and  "  + strWhere;
			}
			
			//执行条件搜索。
			sqlConnection1.Open();
			SqlDataReader dreader=mycomm.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// Attached on every request because each request creates a new page instance.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!this.Page.IsPostBack)
			{
				// Read only on first load and kept in ViewState, so later Session changes do not
				// affect this window.
				if(Session["strWhere"]!=null)
				{
					this.ViewState["strWhere"]=Session["strWhere"];
				}
				else
				{
					this.ViewState["strWhere"]="";
				}
				this.ShowAll(this.ViewState["strWhere"].ToString());
			}


			// 显示、搜索Datagrid。
			if(Session["Event"]!=null)
			{
				// Event is cleared after handling so a later postback such as a row selection does
				// not rerun the query; other values stay in Session.
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(this.ViewState["strWhere"].ToString()) ;
						Session["Event"]=null ;
						break;
					case "Search":
						ShowSearchResult(this.ViewState["strWhere"].ToString()) ;
						Session["Event"]=null ;
						break;
					default:
						break;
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
			this.Init += new System.EventHandler(this.create_groupnumber_choose_main_Init);

		}
		#endregion
		/// <summary>
		/// Opened and closed around each query by ShowAll and ShowSearchResult.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);			
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		/// <summary>
		/// Filled at init and reused by ShowSearchResult, which runs later during Load.
		/// </summary>
		protected string[] strs;
		
		//窗体的初始化。
		private void create_groupnumber_choose_main_Init(object sender, System.EventArgs e)
		{
						
			//1、设置DataGrid的最基本的属性。
			this.DataGridPro1.bAllowMultiSelection=false;
			
			if (!this.Page.IsPostBack)
			{
				//设置DataGrid铺满窗体。
				this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			
			////////////求出DataGrid将要显示的列名///////
			int i=0;
			strs=new string[4];
			strs[0]="批次编号";
			strs[1]="现存量";
			strs[2]="提配量";
			strs[3]="有效日期";
			// Columns are added on every request, postbacks included; header and DataField both
			// use the alias, so 现存量 shows 现有数量.
			for(i=0;i<=strs.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn BounddgTextBox;
				BounddgTextBox=new BoundColumn();
				BounddgTextBox.HeaderText=strs[i];
				BounddgTextBox.DataField=strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(BounddgTextBox);
			}
		}
	}
}
