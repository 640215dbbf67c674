/*
 * Bottom frame that lists the process steps of one production order line in a grid. The Init
 * handler adds the columns. The first request binds an empty table so the grid shows its headers.
 * A request carrying strNum="order,line" runs the real query and binds its rows. The middle frame
 * navigates here with that URL, and the toolbar's Exit puts "cancle" into Session["Event"], which
 * this page consumes to close the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;

namespace brametra.Production.Query
{
	/// <summary>
	/// roleschedule_b 的摘要说明。
	/// </summary>
	public class roleschedule_b : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.DataTable DTable;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			if(!Page.IsPostBack)
			{
				table_init();
			}

			// A missing or empty uid sends the user to the login page, and Response.End stops the
			// rest of Page_Load.
			if((Session["uid"]==null)||(Session["uid"].ToString()=="")) 
			{ 
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();			
			}



			if(Request.QueryString["strNum"] != null && Request.QueryString["strNum"] != "null")
			{
				string strNum = Request.QueryString["strNum"]; 
				string[] it;
				char[] tst=new char[]{','};
				it=strNum.Split(tst);
				// Element 0 is the order number and element 1 the line. DataGrid_Init reads
				// exactly those two, so the value must split into at least two parts.
				ViewState.Add("Number_of_produce", it);

				DataGrid_Init();

				// The action is reset to strNum=null, which the check above treats as absent, so a
				// later postback of this frame does not run the query again.
				JSUtil.ExecuteBlock(this, "parent.frames['frame_b'].action='roleschedule_b.aspx?strNum=null';");
			}

			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "cancle" :
						// The event is removed before closing so it is acted on only once.
						Session.Remove("Event");
						ViewState.Remove("Number_of_produce");
						JSUtil.CloseWindow(this);
						break;
					default :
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
			this.Init += new System.EventHandler(this.roleschedule_b_Init);

		}
		#endregion

		private void table_init()
		{

			//连接数据库
			string strQuery = "  SELECT  生产控制_任务工序.工序号 as 行号 ,  生产控制_任务工序.工序名称 as 工序代号 , ";
			strQuery += " 生产控制_任务工序.完成数量 , 未完工量 = 生产控制_任务工序.生产数量-生产控制_任务工序.完成数量,  ";
			strQuery += " 工艺路线_工序隶属.工序名称     FROM 生产控制_任务工序 ,           工艺路线_工序隶属  ";
			// The 1=2 condition returns no rows but gives the table the same columns as the real
			// query, so the grid can bind and show its headers before any order is chosen.
			strQuery += " WHERE ( 工艺路线_工序隶属.工序编号 = 生产控制_任务工序.工序名称 ) and ( 1=2 ) ";
			strQuery += " ORDER BY 生产控制_任务工序.工序号          ASC,           生产控制_任务工序.工序名称          ASC   ";

			DBZenberia dbh=new DBZenberia();
			dbh.ExecuteSelectCommand(strQuery, "任务工序_工序隶属");
			DTable=dbh.theDataSet.Tables["任务工序_工序隶属"];



			//连接dataset
			ViewState.Add("DTable", DTable);
			//准备好数据
			DataGridShow(DTable);


		}

		private void DataGrid_Init()
		{
			if(ViewState["Number_of_produce"] != null)
			{
				string[] it = (string[])ViewState["Number_of_produce"];


				//连接数据库
				string strQuery = "  SELECT  生产控制_任务工序.工序号 as 行号 ,  生产控制_任务工序.工序名称 as 工序代号 , ";
				strQuery += " 生产控制_任务工序.完成数量 , 未完工量 = 生产控制_任务工序.生产数量-生产控制_任务工序.完成数量,  ";
				strQuery += " 工艺路线_工序隶属.工序名称     FROM 生产控制_任务工序 ,           工艺路线_工序隶属  ";
				strQuery += " WHERE ( 工艺路线_工序隶属.工序编号 = 生产控制_任务工序.工序名称 ) and  ";
				// Single quotes in each value are doubled before the value goes inside the quoted
				// SQL literal, so a'b becomes a''b.
				strQuery += " ( 生产控制_任务工序.生产订单号 = '"+it[0].ToString().Replace("'","''")+"' ) and "  +"        ";
				strQuery += "( 生产控制_任务工序.生产订单行号 = '"+it[1].ToString().Replace("'","''")+"'  ) ";
				strQuery += " ORDER BY 生产控制_任务工序.工序号          ASC,           生产控制_任务工序.工序名称          ASC   ";

				DBZenberia dbh=new DBZenberia();
				dbh.ExecuteSelectCommand(strQuery, "任务工序_工序隶属");
				DTable=dbh.theDataSet.Tables["任务工序_工序隶属"];


				//连接dataset
				ViewState.Add("DTable", DTable);
				//准备好数据
				DataGridShow(DTable);
			}

		}

		private void DataGridShow(DataTable DT)
		{
			DataGridPro1.DataSource = DT;

			DataGridPro1.DataBind();
			
		}


		private void roleschedule_b_Init(object sender, System.EventArgs e)
		{
			///添加新列
			BoundColumn bound;
			// Each name serves as both header and DataField and must match a column returned by
			// the queries above, including the computed 未完工量.
			string[] strQuery = { "行号", "工序代号", "工序名称", "完成数量", "未完工量"};
			for(int i=0; i<strQuery.Length; i++)
			{
				bound = new BoundColumn();
				bound.HeaderText = strQuery[i];
				bound.DataField = strQuery[i];
				DataGridPro1.theDataGrid.Columns.Add(bound);
			}

		}
	}
}
