/*
 * Lists employees with their department in a grid so that one can be picked by double-click. The
 * first load queries, binds the grid and caches the table in ViewState. Later loads act on
 * Session["Event"] from the toolbar frame, either reloading or searching a copy of the cache. A
 * double-click stores the pick in Session["strSaleMan"] and closes the dialog with a result the
 * opener can test.
 */
namespace brametra.SalesOrder.Price
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		saleman_choose_main 的摘要说明。
	/// </summary>
	public class saleman_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		/// <summary>
		/// There is one connection per page instance, which ShowAll opens for the fill and closes
		/// again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#region 功能模块
		/// <summary>
		/// 绑定DataGrid，显示所有的员工
		/// </summary>
		/// <returns></returns>
		private void ShowAll()
		{
			System.Data.SqlClient.SqlCommand thecmm=new System.Data.SqlClient.SqlCommand();
			thecmm.Connection=sqlConnection1;

			System.Data.SqlClient.SqlDataAdapter sqlSelectCommand1=new System.Data.SqlClient.SqlDataAdapter();
			sqlSelectCommand1.SelectCommand=thecmm;	

			System.Data.DataSet myDataSet=new System.Data.DataSet();

			// 显示列表需要的列
			string[] ShowColumn={"员工编号","员工姓名","基础信息_部门编号.部门名称 as 所属部门","用户帐号"};
		
			// 这句看着长，也挺容易的--如果你不习惯用StringBuilder，就用你习惯的方法来连接字符串
			thecmm.CommandText="select "+ShowColumn[0]; 
			// The first column is written without a leading comma, so the loop starts at 1 and the
			// four entries give "select 员工编号,员工姓名,基础信息_部门编号.部门名称 as 所属部门,用户帐号".
			for(int i=1;i<=ShowColumn.GetUpperBound(0);i++)
			{
				thecmm.CommandText+=","+ShowColumn[i];
			}
			// Because this is an inner join, an employee whose 部门编号 has no row in 基础信息_部门编号 is not
			// listed.
			thecmm.CommandText+=" FROM 基础信息_员工编号  INNER JOIN  基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号  ";


			// Closing first lets Open succeed even if the connection was left open.
			sqlConnection1.Close();
			sqlConnection1.Open();
			sqlSelectCommand1.Fill(myDataSet);		
			// 列的个数必须 <= DataTable的列数
			DataTable tb=myDataSet.Tables[0];

			sqlConnection1.Close();

			DataGridPro1.DataSource=tb;
 			DataGridPro1.DataBind();

			// The cached table lets a search drop rows without querying again.
			this.ViewState.Add("tblShowBom",tb);
		}

		/// <summary>
		/// 鼠标双击选择业务员
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int CurrentRow=iMouseDblClickedRowIndex;

			// Cells 0 and 1 are 员工编号 and 员工姓名, in the column order set in the Init handler; for
			// example, cells "E01" and "X" give "E01 . X".
			string strSaleMan=((TableRow)DataGridPro1.theDataGrid.Items[CurrentRow]).Cells[0].Text.Trim().ToString()+" . "+((TableRow)DataGridPro1.theDataGrid.Items[CurrentRow]).Cells[1].Text.Trim().ToString();

			Session.Add("strSaleMan",strSaleMan);

			// 使用批脚本将对话框中的返回值改变，是原先的值！
			string strScript = "";
			// Setting returnValue to 'SubmitForm' before closing lets the opener see that a choice
			// was made.
			strScript += "window.returnValue='SubmitForm';\n";
			strScript += "window.parent.close()";
			JSUtil.ExecuteStartup(this,strScript);

		}
		#region 对DataGrid搜索
		/// <summary>
		/// Filters a copy of the cached table: a row stays if any of its columns contains the search
		/// text.
		/// </summary>
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;
			// The search works on a copy, so rows it removes stay in the cache and the next search
			// starts from the full list.
			DataTable tb=((DataTable)this.ViewState["tblShowBom"]).Copy();

			string strFilterString1=null;	// 字符串1
			bool bFlag;
			if(Session["EventArg"]!=null)
				strFilterString1=Session["EventArg"].ToString();
			
			for(int i=0;i<tb.Rows.Count;i++)
			{
				bFlag=false;
				for(int j=0;j<tb.Columns.Count;j++)
				{
					if((tb.Rows[i][j].ToString()).IndexOf(strFilterString1)!=-1)
					{
						bFlag=true;
						break;
					}
				}					
				if(!bFlag)
				{
					tb.Rows.RemoveAt(i);
					// After RemoveAt the next row moves into index i, so stepping i back makes
					// sure that row is tested too.
					i--;
				}
			}

			DataGridPro1.DataSource=tb;
 			DataGridPro1.DataBind();
		}
		#endregion
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果没有登录，重定向浏览器到PleaseLogin.aspx页面
			if ((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			#region 注册事件处理程序
			// The handler is attached on every request, postbacks included, because the
			// subscription is not kept between requests.
			this.DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			#endregion

			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="100,100,115,120";
				ShowAll();
			}	
			
			#region 响应按钮
			if(Session["Event"]!=null)
			{
				// The toolbar frame writes Event, and each case clears it once handled so a later
				// load does not repeat it.
				switch(Session["Event"].ToString())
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
			#endregion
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
			this.Init += new System.EventHandler(this.saleman_choose_main_Init);

		}
		#endregion

		private void saleman_choose_main_Init(object sender, System.EventArgs e)
		{
			#region 增加DataGird 字段列
			// 增加DataGrid 字段
			BoundColumn bCol;
			// The captions double as DataField names, so each must match a column name or alias
			// from ShowAll's SELECT; 所属部门 comes from its "as" alias.
			string[] szCaptions={"员工编号","员工姓名","所属部门","用户帐号"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAllowMultiSelection=false;
			for(int i=0;i<=szCaptions.GetUpperBound(0);i++)
			{
				bCol=new BoundColumn();
				bCol.HeaderText=szCaptions[i];
				bCol.DataField=szCaptions[i];
				DataGridPro1.theDataGrid.Columns.Add(bCol); 
			}
			#endregion
		}

	}
}
