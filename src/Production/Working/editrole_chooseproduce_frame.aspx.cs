/*
 * Lists task-process rows in a DataGridPro and returns the order number and row number of a
 * double-clicked row to editrole_choose_frame through Session. The grid shows every row on first
 * load. It reloads whenever Session "Event" is "ShowAll" or "Search", which the top frame's
 * toolbar sets; Search filters on Session "EventArg". The Init handler builds the columns and
 * attaches the double-click handler on every request, before Load binds data.
 */
namespace brametra.Production.Working
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		editrole_chooseproduce_frame 的摘要说明。
	/// </summary>
	public class editrole_chooseproduce_frame : System.Web.UI.Page
	{
		System.Data.SqlClient.SqlConnection sqlconnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		/// <summary>
		/// 数据显示
		/// </summary>
		/// <param name="dreader">SqlDataReader</param>
		
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{	
  			// Binds straight from an open reader, so callers keep the connection open until
  			// DataBind returns and close it afterwards.
  			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}



		/// <summary>
		/// 显示所有记录
		/// </summary>
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand mycmd=new System.Data.SqlClient.SqlCommand();
			mycmd.CommandText = " SELECT  生产控制_任务工序.生产订单号,  生产控制_任务工序.生产订单行号 ,生产控制_任务工序.工序名称 ,";
			mycmd.CommandText += " 生产控制_任务工序.工序号 , 生产控制_任务工序.生产数量 ,  生产控制_任务工序.完工日期 ,";
			mycmd.CommandText += " 生产控制_任务工序.物料编号 ";
			mycmd.CommandText += " FROM 生产控制_任务工序";
            mycmd.CommandText += " ORDER BY 生产控制_任务工序.生产订单号         ASC,           生产控制_任务工序.生产订单行号          ASC,";
            mycmd.CommandText += " 生产控制_任务工序.工序名称          ASC,           生产控制_任务工序.工序号          ASC ";
			mycmd.Connection = sqlconnection1;
			sqlconnection1.Open();
			System.Data.SqlClient.SqlDataReader mydatareader1=mycmd.ExecuteReader();
			ShowDataGrid(mydatareader1);
			mydatareader1.Close();
			sqlconnection1.Close();
		}
		/// <summary>
		/// 根据搜索条件的查询记录
		/// </summary>
		private void SearchResult()
		{	
			
			System.Data.SqlClient.SqlCommand mycmd=new System.Data.SqlClient.SqlCommand();
			mycmd.CommandText = "SELECT  生产控制_任务工序.生产订单号,  生产控制_任务工序.生产订单行号 ,生产控制_任务工序.工序名称 ,";
			mycmd.CommandText += " 生产控制_任务工序.工序号 , 生产控制_任务工序.生产数量 ,  生产控制_任务工序.完工日期 ,";
			mycmd.CommandText += " 生产控制_任务工序.物料编号";
			mycmd.CommandText += " FROM 生产控制_任务工序";
			// This is a contains-match: EventArg "12" matches order number "P1203". The argument
			// goes in as a parameter, and the wildcards are added inside the SQL.
			mycmd.CommandText += " WHERE 生产订单号 like '%' + @EventArg + '%'";
			// Session "EventArg" must be non-null here because ToString is called on it, and it is
			// set to null after the query.
			mycmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EventArg", Session["EventArg"].ToString()));
			mycmd.CommandText += " ORDER BY 生产订单号 ASC";
			mycmd.Connection = sqlconnection1;
			sqlconnection1.Open();
			System.Data.SqlClient.SqlDataReader mydatareader=mycmd.ExecuteReader();
			ShowDataGrid(mydatareader);
			mydatareader.Close();
			sqlconnection1.Close();
			Session["EventArg"]=null;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if (!IsPostBack)
			{
				DataGridPro1.szColumnsWidth ="80,30";
				ShowAll();
			}

			// Each handled event is set to null, so the same Session event does not run again on
			// the next postback.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						SearchResult();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.editrole_chooseproduce_frame_Init);

		}
		#endregion
	
		private void editrole_chooseproduce_frame_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, including postbacks, so the double-click handler and the
			// columns are in place before Load.
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			DataGridPro1.szColumnsWidth = "80,80,50,40,50,50,50";
			String[] szListColumnHeaderName={"生产订单号","生产订单行号","工序名称","工序号","生产数量","完工日期","物料编号"};
			foreach(String szName in szListColumnHeaderName)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=szName;
				// Each header doubles as the DataField, so the names must match the column names
				// in the SELECT exactly.
				boundColumn.DataField=szName;
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
		

		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string RowID,Productionid;
			// Cells 0 and 1 hold 生产订单号 and 生产订单行号 because of the column order set in Init.
			Productionid=DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.Trim();
			RowID = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[1].Text.Trim();
            // editrole_choose_frame reads ProductionID and RowID together on its next load and
            // then removes them.
            Session.Add("RowID",RowID);
            Session.Add("ProductionID",Productionid);
            JSUtil.ExecuteBlock(this, "window.returnValue='SubmitForm'");
            JSUtil.CloseWindow(this);
		}

	}
}
