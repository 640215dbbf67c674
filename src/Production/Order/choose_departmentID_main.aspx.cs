/*
 * Lists all rows of 基础信息_部门编号 and returns the one the user double-clicks. The choice is a
 * two-string array of 部门编号 and 部门名称 in Session["ArrDepartment"], after which returnValue is set to
 * "SubmitForm" and the window closes. Session["Event"] chooses "ShowAll" (every row) or "Search"
 * (rows where any column contains Session["EventArg"]), and both cases clear the flag. The Init
 * handler sets up the columns and the double-click handler.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;


namespace brametra.Production.Order
{
	/// <summary>
	/// choose_departmentID_main 页面类
	/// 部门编号－生产管理－部门编号管理
	/// </summary>
	public class choose_departmentID_main : System.Web.UI.Page
	{
		/// <summary>
		/// 自动生成的控件变量
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1; 
		/// <summary>
		/// 新建数据库连接
		/// </summary>
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		/// <summary>
		/// 显示所有纪录到DataGridPro
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// The reader is bound directly, so the caller keeps it and the connection open until
			// this returns, then closes both.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			
		}
		/// <summary>
		/// 显示所有纪录
		/// </summary>
		private void ShowAll()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.CommandText="SELECT 部门编号,部门名称,负责人,电话,地址  FROM 基础信息_部门编号";
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// 搜索记录，显示在DataGridPro上
		/// </summary>
		private void ShowSearchResult()
		{
			//定义查询条件
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="SELECT 部门编号,部门名称,负责人,电话,地址  FROM 基础信息_部门编号 ";
			// Wrapping the parameter in '%' makes each LIKE a substring match: "01" matches a 部门编号
			// such as "D0102". Any % or _ typed by the user still acts as a LIKE wildcard.
			cmd.CommandText=cmd.CommandText+"where 部门编号 like '%'+@condition+'%' ";
			cmd.CommandText=cmd.CommandText+"or 部门名称 like '%'+@condition+'%' or  负责人 like '%'+@condition+'%' or 电话 like '%'+@condition+'%' or 地址 like '%'+@condition+'%' ";
			// Session["EventArg"] must be set whenever the "Search" event reaches this page.
			cmd.Parameters.Add("@condition",SqlDbType.NVarChar).Value=Session["EventArg"].ToString();
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 页面载入事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load all rows are shown. A pending Session["Event"] then reloads the grid a
			// second time.
			if(!IsPostBack)
			{
				ShowAll();
			}
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":		//触发搜索事件
						ShowSearchResult();
						Session["Event"]=null;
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
			this.Init += new System.EventHandler(this.choose_departmentID_main_Init);

		}
		#endregion
		/// <summary>
		/// 通过双击进行选择
		/// </summary>
		/// <param name="theDataGrid"></param>
		/// <param name="iMouseDblClickedRowIndex"></param>
		/// <param name="iMouseDblClickedColumnIndex"></param>
		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{           
			string[] szText=new string[2];
			// Empty DataGrid cells render as "&nbsp;", so it is stripped and an empty value comes
			// back as an empty string.
			szText[0]=((DataGridItem)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim().Replace("&nbsp;","");
			szText[1]=((DataGridItem)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text.Trim().Replace("&nbsp;","");
			Session.Add("ArrDepartment",szText);
			// returnValue is set before CloseWindow so the opener receives "SubmitForm" and can
			// read Session["ArrDepartment"].
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		
		/// <summary>
		/// 转到此页时(初始化事件)所做的操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void choose_departmentID_main_Init(object sender, System.EventArgs e)
		{
			//定义双击事件
			DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			
			//定义显示的列标题
			string[] szCols={"部门编号","部门名称","负责人","电话","地址"};

			//清除变量
			BoundColumn myBoundColumn;
			// The double-click handler and the columns are added on every request; only the
			// session key cleanup and alignment happen on first load.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;	//定义表头显示方式 
			}
			
			//加载所有标题列
			for(int i=0;i<5;i++)
			{
				// The five bound columns match the five names selected by ShowAll and
				// ShowSearchResult.
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=szCols[i];
				myBoundColumn.DataField=szCols[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
		}
	}
}
