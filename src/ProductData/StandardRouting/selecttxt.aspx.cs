/*
 * Lists the routing operations of the item named in the query string in a DataGridPro.
 * selecttxt_Init builds one bound column per name in Session["ShowFields"] on every request.
 * ShowAll, called from every Page_Load, selects those same fields from 工艺路线_工艺文件 and binds a
 * reader to the grid.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// selecttxt 的摘要说明。
	/// </summary>
	public class selecttxt : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// The reader must still be open when DataBind runs; ShowAll closes it afterwards.
		/// </summary>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			string[] strarr;
			SqlDataReader dreader;
			//根据资料档案的字段内容配置,生成DataGrid的BoundColumn,显示内容

			SqlCommand CMD = new SqlCommand();

			//根据配置全局变量的内容选择相关字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this, "显示字段为空！");
				return;
			}
			strarr= (string[])Session["ShowFields"];
			// The select list is built from the ShowFields names in order, so the query columns
			// line up with the grid columns added in Init.
			CMD.CommandText = "select " + strarr[0];
			for(int i=1;i<=strarr.GetUpperBound(0);i++)
			{
				CMD.CommandText = CMD.CommandText+","+strarr[i];
			}
			CMD.CommandText = CMD.CommandText+" from 工艺路线_工艺文件 ";

			//这里,因为物料编号是传进的参数,所以,下面语句的内容是不可更改的固定内容
			CMD.CommandText = CMD.CommandText+" where  物料编号=@materielNumber";
			// Only the item number is a parameter; field names and the sort order come from the
			// session as text.
			CMD.Parameters.Add("@materielNumber", Request.QueryString["MaterielNumber"].ToString());
			
			//排序
			if(Session["OrderField"] != null)
			{
				CMD.CommandText = CMD.CommandText + " order by " + Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			CMD.Connection = sqlConnection1;
			dreader = CMD.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();

		}
		#region Web Form Designer generated code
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
			this.Init += new System.EventHandler(this.selecttxt_Init);

		}
		#endregion
		/// <summary>
		/// Attached in InitializeComponent before base.OnInit raises Init, so it runs on every
		/// request and rebuilds the grid columns each time.
		/// </summary>
		private void selecttxt_Init(object sender, System.EventArgs e)
		{
			//根据资料档案的字段内容配置,生成DataGrid的BoundColumn,显示内容
			System.Web.UI.WebControls.BoundColumn boundcol;
			string[] strarr=new string[13];		//数据源栏目名称数组

			
			//内容做相应改变
			if(IsPostBack)
			{
				Session.Remove("ShowFields");//显示栏目
				Session.Remove("OrderField");//排序栏目
				
				//指定工艺路线显示项目及排序字段
				strarr[0]="分类编号";
				strarr[1]="物料编号";
				strarr[2]="工序号";					
				strarr[3]="工序名称";
				strarr[4]="工序内容";
				strarr[5]="相关信息";
				strarr[6]="工作中心编号";
				strarr[7]="生产设备编号";
				strarr[8]="配备人数";
				strarr[9]="准备工时";
				strarr[10]="单件工时";
				strarr[11]="单件机时";
				strarr[12]="备注";

				Session.Add("ShowFields",strarr);//显示栏目
				Session.Add("OrderField","工序号");//排序栏目1

				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;	//显示方式的初始化
				
			}
			strarr=(string[])Session["ShowFields"];	//显示栏目的初始化
			for(int i=0;i<=strarr.GetUpperBound(0);i++)
			{
				boundcol=new System.Web.UI.WebControls.BoundColumn();
				boundcol.HeaderText=strarr[i];
				boundcol.DataField = strarr[i];
				DataGridPro1.theDataGrid.Columns.Add(boundcol);
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			ShowAll();
		}
	}
}
