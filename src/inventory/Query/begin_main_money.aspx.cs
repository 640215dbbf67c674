/*
 * Shows warehouse numbers with their opening amounts in a grid, filtered by a where clause left in
 * Session strWhere. The query runs only on the first request, and only when the query string has
 * Show=Yes. The clause is then cleared so it is used once. The grid's two bound columns are
 * rebuilt by the Init handler on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;


namespace brametra.inventory.Query
{
	public class begin_main_money : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string []strShowFileds;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// All three conditions must hold. Without Show=Yes or a strWhere value, the grid is
			// left unbound.
			if(!Page.IsPostBack && Session["strWhere"]!=null                             
				&&Request.QueryString["Show"]!=null 
				&&Request.QueryString["Show"].ToString()=="Yes")
			{
					ShowIfResult(Session["strWhere"].ToString());
					Session["strWhere"]=null;
			}
		}

		//根据查询条件检索，并返回结果
		private void ShowIfResult(string strID)

		{

			// strID is appended as the whole where clause, so it must be a complete condition on
			// its own. The rows are read back from theDataSet under the same table name that was
			// passed to ExecuteSelectCommand.
			string strSql = "select 仓库编号,期初金额  from  仓储库存_期初仓库 where  "+strID;
			DBZenberia dbHelper = new DBZenberia();
			dbHelper.ExecuteSelectCommand(strSql,"仓储库存_期初仓库");


			ShowDataGrid(dbHelper.theDataSet.Tables["仓储库存_期初仓库"]);

		}

		//把记录集DT显示到DataGridPro1表格中
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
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
			this.Init+=new EventHandler(begin_main_money_Init);
		}
		#endregion

		/// <summary>
		/// The columns are added on every request, postbacks included, while Align is set only on
		/// the first request. The widths 120 and 60 pair in order with the two field names, and
		/// each field name serves as both the header and the data field.
		/// </summary>
		private void begin_main_money_Init(object sender, System.EventArgs e)
		{
            if( !this.Page.IsPostBack)
                DataGridPro1.Align = DataGridPro.GridAlign.Full; //跟客户端表格尺寸适应的自动调整
            /////////////设置表格的属性开始
            DataGridPro1.szColumnsWidth = "120,60";//设置各列宽度
            DataGridPro1.bAllowMultiSelection = false;//设置为单选状态
            /////////////设置表格的属性结束
            //设置DataGridPro1的显示列
            strShowFileds=new string[2];
            strShowFileds[0]="仓库编号";//显示仓库编号列
            strShowFileds[1]="期初金额";//显示期初金额列
            //以文本方式填充表格模块
            BoundColumn nColumn;
            for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
            {
                nColumn= new BoundColumn();
                nColumn.HeaderText=strShowFileds[i];
                nColumn.DataField =strShowFileds[i];
                DataGridPro1.theDataGrid.Columns.Add(nColumn); 
            }

		}
	}

}
