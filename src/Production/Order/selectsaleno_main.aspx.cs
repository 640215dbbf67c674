/*
 * Lists rows of 计划管理_供需主表 joined to 销售订单_订单子表 in a DataGridPro, showing either all of them or
 * those matching a search term held in Session. The Init handler rebuilds the seven columns and
 * wires the double-click handler on every request. Page_Load binds all rows on first load and then
 * acts on Session["Event"], which is cleared once it has been handled. A double-click stores the
 * row's first two cells in Session["ArrSale"] and closes the window.
 */
namespace brametra.Production.Order
{
	//////////////////////////////////////////////////////////////////
	// 页面          : selectsaleno_main///////////////////////////////
	//////////////////////////////////////////////////////////////////
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls; 
	using System.Data.SqlClient;
	using System.Configuration;
	using brametra.CustomControl;


	/// <summary>
	///		selectsaleno_main 的摘要说明。
	/// </summary>
	public class selectsaleno_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1; //声明自定义组件对象
		
		/// <summary>
		/// 显示查询结果集
		/// </summary>	
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}		
		
		/// <summary>
		/// 显示数据表所有行
		/// </summary>	
		private void ShowAll()
		{
			SqlCommand mycommand=new SqlCommand();
			// Only rows with 修改计划量 above zero and 类型 0 or 2 are kept, and the selected column
			// names must equal the DataField names set in selectsaleno_main_Init for binding to
			// succeed.
			mycommand.CommandText="SELECT DISTINCT 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号,销售订单_订单子表.物料编号,销售订单_订单子表.销售单位,销售订单_订单子表.数量,销售订单_订单子表.预出货日,销售订单_订单子表.客户编号  FROM 计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号";
			mycommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=mycommand.ExecuteReader();
			ShowDataGrid( dreader );
			dreader.Close();
			sqlConnection1.Close();
		}



		/// <summary>
		/// 显示数据表搜索结果行
		/// </summary>	
		private void ShowSearchResult()
		{
			//显示数据表的搜索结果：
			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;
			mycommand.CommandText="select distinct 计划管理_供需主表.预测单号,计划管理_供需主表.预测行号,销售订单_订单子表.物料编号,销售订单_订单子表.销售单位,销售订单_订单子表.数量,销售订单_订单子表.预出货日,销售订单_订单子表.客户编号  from  计划管理_供需主表,销售订单_订单子表 WHERE 修改计划量>'0' and (计划管理_供需主表.类型 in ('0','2')) and 计划管理_供需主表.预测单号=销售订单_订单子表.销售订单号 and 计划管理_供需主表.预测行号=销售订单_订单子表.行号";
			// Adds one OR group that matches the term as a substring of any of the seven shown
			// columns; for example, a term of 12 keeps a row whose 物料编号 or 数量 contains 12.
			mycommand.CommandText+=" and (计划管理_供需主表.预测单号 like '%'+@EventArg+'%' ";//加入搜索条件
			mycommand.CommandText+="or 计划管理_供需主表.预测行号 like '%'+@EventArg+'%' or  销售订单_订单子表.物料编号 like '%'+@EventArg+'%' or 销售订单_订单子表.销售单位 like '%'+@EventArg+'%'  or 销售订单_订单子表.数量 like '%'+@EventArg+'%'  or 销售订单_订单子表.预出货日 like '%'+@EventArg+'%' or 销售订单_订单子表.客户编号 like '%'+@EventArg+'%') ";//加入搜索条件
			// Session["EventArg"] must be set before a Search event, because ToString is called on
			// it directly.
			mycommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			sqlConnection1.Open();
			SqlDataReader dreader=mycommand.ExecuteReader();
			ShowDataGrid( dreader );
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 页面加载时的动作，原为显示所有数据
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{	
			//通过判断页面是否第一次打开而确定显示所有数据
			if (!IsPostBack)
			{
						
				ShowAll();
			}
		
			//如果是搜索行为，调用ShowSearchResult方法
			if (Session["Event"]!=null)
			{
				// Each branch clears Session["Event"] after rebinding, so a later postback does
				// not repeat the same search or reset.
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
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
			this.Init += new System.EventHandler(this.selectsaleno_main_Init);

		}
		#endregion
		/// <summary>
		///双击的自定义方法
		/// </summary>
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			
			// Cells 0 and 1 hold 预测单号 and 预测行号 because selectsaleno_main_Init adds the columns in
			// that order.
			String[] valueTemp={DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim(),DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim()};
			Session.Add("ArrSale",valueTemp);
		    JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\"");
            JSUtil.CloseWindow(this);			
		}

		/// <summary>
		///要初始化本表单的方法
		/// </summary>
		private void selectsaleno_main_Init(object sender, System.EventArgs e)
		{
			// Attached in Init on every request, so the handler is in place on each postback.
			DataGridPro1.OnDblClick+= new DataGridPro.dlgtDblClickEventHandler(this.DblclickRowd);
			//以下为本页面要添加的控件'System.Web.UI.WebControls.BoundColumn' .		
		
			System.Web.UI.WebControls.BoundColumn boundColumn;
			string []headerText={"预测单号","预测行号","物料编号","销售单位","数量","预出货日","客户编号"};
						
			// On first load, removes grid-related Session keys shared with other list pages, so
			// settings left by an earlier page do not carry over.
			if (!this.IsPostBack)
			{
				//init all the static variable
				//系统级的变量由于始终保存在Session里，因此必须保证始终被更新而不可重复。                
				Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
                DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			
			// Columns are rebuilt on every request. Positions 0, 1 and 4 get display headers while
			// DataField keeps the query's column name; for example, column 4 shows 销售订单数量 but
			// binds to 数量.
			for (int loop=0;loop<7;loop++)
			{
				boundColumn=new System.Web.UI.WebControls.BoundColumn();
				if (loop==0)
				{
					boundColumn.HeaderText ="销售订单号码";
				}
				else if (loop==1)
					{
					boundColumn.HeaderText ="销售订单行号";
					}
				else if (loop==4)
				{
					boundColumn.HeaderText ="销售订单数量";
				}
				else
				{
					boundColumn.HeaderText =headerText[loop];
				}
				boundColumn.DataField =headerText[loop];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);					
			}
			
		}
		
	}
}
