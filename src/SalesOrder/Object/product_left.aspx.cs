/*
 * Lists every distinct year and product pair stored in the monthly table, with the product name
 * from a join, and lets the user pick one or delete it. Selecting a row keeps the pair in two text
 * boxes and submits the main and below frames with strLeft set to the URL-encoded "year;product",
 * while the top frame reloads with strLeft=Yes. A Delete event removes all months for the pair
 * held in those boxes and resubmits the other frames with an empty strLeft. The boxes are cleared
 * at the end of each Page_Load.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.SalesOrder.Object
{
	public class product_left : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the selected year between the selection handler and a later Delete postback.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		/// <summary>
		/// Holds the selected product between the selection handler and a later Delete postback.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
	
		#region Web 窗体设计器生成的代码

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于呈现页的用户代码
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				//数据控件初始化
				ShowAll();
			}
			// Attached on every request, since each request gets a new page instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			
			EventDealWith();
			// Cleared after EventDealWith, so Delete still sees the values posted back in the
			// boxes.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
		}
		#region 事件委托处理函数
		private void EventDealWith()
		{
			// 删除事件、显示所有事件 操作
			if(Request.QueryString["Event"]!=null)
			{
				string	strEvent;
				strEvent=Request.QueryString["Event"].ToString();
				
				switch(strEvent)
				{
					case "Delete":		//执行数据删除工作
						JSUtil.ExecuteBlock(this,"product_left.action=\"product_left.aspx\"");
						if(Delete())
						{
							ShowAll();
							JSUtil.ExecuteStartup(this,@"parent.frames[""frame_top""].location=""product_top.aspx"";");
							// An empty strLeft makes the main and below frames drop the previous
							// selection; the below page clears its grid.
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].product_main.action=\"product_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].product_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].product_below.action=\"product_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].product_below");
						}
						break;
					case "ShowAll":		//执行页面内容显示所有的事件
						JSUtil.ExecuteBlock(this,"product_left.action=\"product_left.aspx\"");
						ShowAll();
						break;
				}	
			}
		}
		#endregion

		#region 数据库层处理函数
		//删除一条销售订单_产品分析表中的记录
		private bool Delete()
		{				
			// Deletes every month row for the year and product in the boxes; alerts and returns
			// false on a database error.
			SqlCommand Cmd= new SqlCommand();
			Cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			Cmd.CommandText="delete from 销售订单_产品分析 where  年=@Year and 物料编号=@ProductID";
			Cmd.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			Cmd.Parameters.Add(new SqlParameter("@ProductID",SelectSecondData.Text));
			try
			{	
				Cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,268,null,"删除表“销售订单_产品分析”中记录成功！");
			}
			catch(Exception Error)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！"+Error.Message);
				sqlConnection1.Close();
				return false;
			}
			sqlConnection1.Close();
			return true;
		}
		//查询销售订单_产品分析表中的全部记录
		private void ShowAll()
		{
			string strSql;
			// DISTINCT reduces the monthly rows to one per year and product; the inner join drops
			// pairs whose product has no row in the joined table.
			strSql=" SELECT distinct 销售订单_产品分析.年 AS 年度, 销售订单_产品分析.物料编号 AS 产品编号,"+
				"物料档案_基本档案.物料名称 AS 产品名称 FROM 销售订单_产品分析 INNER JOIN " +
				" 物料档案_基本档案  ON  销售订单_产品分析.物料编号 =物料档案_基本档案.物料编号 "+
				" ORDER BY 销售订单_产品分析.年, 销售订单_产品分析.物料编号 ";
			DBZenberia Zenberia=new DBZenberia();
			Zenberia.ExecuteSelectCommand(strSql,"销售订单_产品分析");
			ShowDataGrid(Zenberia.theDataSet.Tables["销售订单_产品分析"]);
		}
		#endregion
		
		#region DataGridPro事件委托处理函数
		private void ShowDataGrid(DataTable DT)
		{
			//指定数据源
			DataGridPro1.DataSource=DT;
			//绑定数据源
			DataGridPro1.DataBind();
				
		}
		//DataGridPro选择变化
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strSelection=new string[3];
			// With nothing selected the boxes are cleared and no frame is refreshed.
			if(DataGridPro1.SelectedItemCount==0)
			{
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				return;
			}
			int irowindex=DataGridPro1.GetFirstSelectedItemIndex();
			
			// Cells 0 and 1 hold the year and product, matching the column order set in
			// product_left_Init.
			strSelection[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[irowindex].Cells[0]);
			strSelection[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[irowindex].Cells[1]);
			SelectFirstData.Text=strSelection[0].Trim();
			SelectSecondData.Text=strSelection[1].Trim();
			JSUtil.ExecuteStartup(this,@"parent.frames[""frame_top""].location=""product_top.aspx?strLeft=Yes"";");
			// URL-encoding keeps the ';' separator and any special characters intact in the query
			// string the below page splits.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].product_main.action=\"product_main.aspx?strLeft="+Server.UrlEncode(strSelection[0]+";"+strSelection[1])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].product_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].product_below.action=\"product_below.aspx?strLeft="+Server.UrlEncode(strSelection[0]+";"+strSelection[1])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].product_below");
		}

		#endregion
		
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
			this.Init+=new EventHandler(this.product_left_Init);
		}
		
		#endregion

		private void product_left_Init(object sender, System.EventArgs e)
		{
			//	显示字段
			BoundColumn		bColumn;
			// These names match the aliases in ShowAll, so each bound column fills from its query
			// column.
			string[]		strShowFileds=new string[3];
			strShowFileds[0]="年度";
			strShowFileds[1]="产品编号";
			strShowFileds[2]="产品名称";
			//设置表格的显示模式
			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			// Single selection, so GetFirstSelectedItemIndex gives the only selected row.
			DataGridPro1.bAllowMultiSelection=false;

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				bColumn=new BoundColumn();
				bColumn.HeaderText=strShowFileds[i];
				bColumn.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(bColumn);
			}
		}
	}
}
