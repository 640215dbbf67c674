/*
 * Left frame of the department-product editor. It lists every distinct year, department number and
 * product number in 销售订单_部门产品 and drives the top, main and below frames from the selected row.
 * Selecting a row copies its three key values into text boxes, sends them as strLeft to
 * branch_main and branch_below, and reloads branch_top with strLeft=Yes. A request with
 * Event=Delete deletes the row named by those text boxes, then refreshes this grid and resets the
 * other three frames with an empty key. The text boxes are cleared at the end of every load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace brametra.SalesOrder.Object
{
	/// <summary>
	/// branch_left 的摘要说明。
	/// </summary>
	public class branch_left : System.Web.UI.Page
	{
		/// <summary>
		/// These three boxes carry the selected row's year, department number and product number
		/// between requests; Delete reads them.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected System.Web.UI.WebControls.TextBox SelectThirdData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);


		#region B/S界面代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if(!IsPostBack)
			{
				ShowAll();
			}
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+= new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			EventDealWith();
			
			// Clearing happens after EventDealWith because Delete reads these values during it.
			SelectFirstData.Text="";
			SelectSecondData.Text="";
			SelectThirdData.Text="";
		}


		private void EventDealWith()
		{
	
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					//查询界面删除成功后
					case "Delete":
						// Pointing the form back at the bare page URL keeps the next submit from
						// carrying Event=Delete again.
						JSUtil.ExecuteBlock(this,"branch_left.action=\"branch_left.aspx\"");
						// If the delete fails, the other frames are left as they are, since Delete
						// has already shown the error.
						if(Delete())
						{
							ShowAll();
							// branch_top is reloaded without strLeft, which disables its edit and
							// delete buttons. The main and below frames are submitted with an
							// empty strLeft, so branch_main empties its fields.
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"branch_top.aspx\";");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_main\"].branch_main.action=\"branch_main.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branch_main");
							JSUtil.ExecuteStartup(this,string.Format("parent.frames[\"frame_below\"].branch_below.action=\"branch_below.aspx?strLeft={0}\";",""));
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branch_below");
							break;		
						}
						break;
					//查询界面显示全部
					case "ShowAll":
						JSUtil.ExecuteBlock(this,"branch_left.action=\"branch_left.aspx\"");
						ShowAll();
						break;
				}
			}
		}

		/// <summary>
		/// 删除选中的记录
		/// </summary>
		private bool Delete()
		{
			//要删除的字段为年,部门编号,物料编号
			SqlCommand command=new SqlCommand();
			command.Connection=sqlConnection1;
			sqlConnection1.Open();
			command.CommandText="delete from 销售订单_部门产品 where  年=@Year and 部门编号=@DepartmentID and 物料编号=@ProductID";
			command.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			command.Parameters.Add(new SqlParameter("@DepartmentID",SelectSecondData.Text));
			command.Parameters.Add(new SqlParameter("@ProductID",SelectThirdData.Text));
		
			//添加一条删除日志
			try
			{
				// The log entry is written only after the delete statement returns without an
				// exception.
				command.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,BrametraDBLog.LogTableName.DepartmentProducTableName, null,"删除表“销售订单_部门产品”中记录成功！");
			}
			catch(System.Exception exp)
			{
				// The connection is closed on both paths because it was opened before the try
				// block.
				sqlConnection1.Close();
				JSUtil.Alert(this,"删除记录出错，请重试！"+exp.Message);
				return false;
			}
			sqlConnection1.Close();
			return true;
		
		}

		#endregion



		/// <summary>
		/// 显示DATAGRID内容
		/// </summary>
		private void ShowAll()
		{
			// The aliases 年度 and 产品编号, and the bare 部门编号, must equal the DataField names set in
			// branch_left_Init so the bound columns find their values.
			string[]  strPK=new string[3];
			strPK[0]="销售订单_部门产品.年  as   年度";
			strPK[1]="销售订单_部门产品.部门编号 ";
			strPK[2]="销售订单_部门产品.物料编号  as  产品编号";
		
			string SQLString="select distinct "+strPK[0];
			for(int k=1;k<=strPK.GetUpperBound(0);k++)
			{
				SQLString=SQLString+","+strPK[k];
			}
			
			SQLString+="  from  销售订单_部门产品 order by 销售订单_部门产品.年,销售订单_部门产品.部门编号,销售订单_部门产品.物料编号";
			DBZenberia DBconnection=new DBZenberia();
			// The result is read back from DBconnection.theDataSet under the same table name
			// passed here.
			DBconnection.ExecuteSelectCommand(SQLString,"销售订单_部门产品");
			ShowDataGrid(DBconnection.theDataSet.Tables["销售订单_部门产品"]);
		}


		/// <summary>
		/// 直接输出数据给DataGridPro控件
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			this.DataGridPro1.DataSource=DT;
			this.DataGridPro1.DataBind();
		}


		#region B-S界面代码
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string[] strTemp=new string[3];
			//记录用户链状态
			if(DataGridPro1.SelectedItemCount==0)
			{
				// With no row selected, the key boxes are emptied, so no key is carried to the
				// next request.
				SelectFirstData.Text="";
				SelectSecondData.Text="";
				SelectThirdData.Text="";
				return;
			}
	
			int i=this.DataGridPro1.GetFirstSelectedItemIndex();
			// Cells 0 to 2 follow the column order set in branch_left_Init: year, department
			// number, product number.
			strTemp[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[0]);
			strTemp[1]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[1]);
			strTemp[2]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[2]);
 			
			SelectFirstData.Text=strTemp[0].Trim();
			SelectSecondData.Text=strTemp[1].Trim();
			SelectThirdData.Text=strTemp[2].Trim();
			// strLeft=Yes makes branch_top enable its edit and delete buttons.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"branch_top.aspx?strLeft=Yes\";");
			// The three values are joined by semicolons and URL-encoded. For year Y, department D
			// and product P the query value is Y;D;P, which branch_main splits on ';' back into
			// three parts.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].branch_main.action=\"branch_main.aspx?strLeft="
				+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].branch_main");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].branch_below.action=\"branch_below.aspx?strLeft="
				+Server.UrlEncode(strTemp[0]+";"+strTemp[1]+";"+strTemp[2])+"\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].branch_below");
		}



		#endregion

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.branch_left_Init);

		}
		#endregion

		private void branch_left_Init(object sender, System.EventArgs e)
		{
			//设置DataGridPro1
			string[] strTitle=new string[3];
			strTitle[0]="年度";
			strTitle[1]="部门编号";
			strTitle[2]="产品编号";
			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;

			this.DataGridPro1.bAllowMultiSelection=false;

			
			for(int i=0;i<=strTitle.GetUpperBound(0);i++)
			{
				System.Web.UI.WebControls.BoundColumn BoundColumn=new System.Web.UI.WebControls.BoundColumn();
				BoundColumn.HeaderText=strTitle[i];
				BoundColumn.DataField=strTitle[i];
				this.DataGridPro1.theDataGrid.Columns.Add(BoundColumn);
			}
		}
	}
}
