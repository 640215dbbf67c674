/*
 * Shows the note detail rows (line number, title, description) for the master key passed in the
 * strNumber query string. Init sets up a grid with selection turned off and three bound columns on
 * every request. Load, on the first request only, queries the child table by the four-part key, or
 * runs a "top 0" query when no key is given, so the grid shows its headers with no rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.other
{
	public class purchaseno_main_downShow : System.Web.UI.Page
	{	
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds;			//要联编到DataGrid的列的列名
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//session超时，重定向
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!Page.IsPostBack)
			{
				//以查询串中的寻找键为条件，在数据表中读取相应的行数据，数据表保持在DataGrid1中
				if ((Request.QueryString["strNumber"] != null) && ( Request.QueryString["strNumber"] != ""))
				{
					DataGridPro_Init(Request.QueryString["strNumber"]);
				}
				else
				{
					DataGridPro_Init("");
				}
			}
		}

		//查数据库读取所编辑的
		private void DataGridPro_Init(string strID)
		{
			// The key is split on '①' into acceptance number, line number, material number and
			// batch number, and single quotes are doubled before the parts are placed in the SQL.
			string[] strArrTmp = strID.Replace("'", "''").Split('①');	//寻找键的4个组成部分
			string strSql = "";

			if (strID.Trim() == "") 
			{
                // "top 0" returns the column layout with no rows, so binding still produces the
                // headers.
                strSql = " select top 0 行号, 标题, 说明 from  仓储库存_批号备注子表 ";
			}
			else
			{
                strSql = " select  行号, 标题, 说明 from  仓储库存_批号备注子表  where   编号类型 = 'P'  and  验收单号 = '{0}'  and  验收单行号 = '{1}'  and  物料编号 = '{2}' and  批次编号 = '{3}'"; 
				strSql = string.Format(strSql , strArrTmp[0] ,strArrTmp[1] ,strArrTmp[2] ,strArrTmp[3]);
			}

			DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(strSql, "仓储库存_批号备注子表");
            ShowDataGrid(theDB.theDataSet.Tables["仓储库存_批号备注子表"]);
		}

		//从一个表中联编控件
		private void ShowDataGrid(System.Data.DataTable DT)
		{
			//将数据表DT成DataGrid绑定
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.purchaseno_main_downShow_Init);
		}
		#endregion
		
		private void purchaseno_main_downShow_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			// A page size this large keeps one key's notes on a single page.
			DataGridPro1.PageSize = 10000 ;
			DataGridPro1.szColumnsWidth = "32,100,200";

			strShowFileds = new string[3];
            strShowFileds[0] = "行号";
			strShowFileds[1] = "标题";
			strShowFileds[2] = "说明";

			BoundColumn column;
			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				column = new BoundColumn();
				column.HeaderText  = strShowFileds[i];
				column.DataField = strShowFileds[i];
				if (i == 0)
				{
					// Only the line number column's header gets the MustFillItem style class.
					column.HeaderStyle.CssClass ="MustFillItem";
				}
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
