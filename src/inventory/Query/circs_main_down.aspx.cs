/*
 * Lists the batch rows of one material in one warehouse in a grid, reading strNumber and strDepot
 * from the query string that circs_leftC sets for frame_main_down. Init builds four bound columns
 * on every request. Page_Load checks the login and binds data only on the first GET.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Query
{
	public class circs_main_down : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFileds; 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null ||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End ();
				return; 
			}
			if (!Page.IsPostBack)
			{
	
				// Without a strNumber the grid is still bound, to an empty result, so its headers
				// render.
				if ((Request.QueryString["strNumber"]!=null)&& Request.QueryString["strNumber"]!="")
				{
					ShowContent(Request.QueryString["strNumber"],Request.QueryString["strDepot"]); 
				}
				else
				{
					ShowContent("",""); 
				}

			}
		}
		private void ShowContent(string strNumber,string strDepot)
		{
	
			string strSql="select  批次编号,现有数量, 分配数量 as 预约数量,辅助数量  from  仓储库存_物料数量  where  物料编号= '"+ strNumber.Replace("'","''") +"'  and  仓库编号 = '"+ (strDepot+"").Replace("'","''") +"'";
		
			// Whitespace-only numbers also take the top 0 branch: a strNumber of " " passes
			// Page_Load's check but trims to empty here.
			if (strNumber.Trim()=="")
			{
				strSql="select top 0   批次编号,现有数量, 分配数量 as 预约数量,辅助数量  from  仓储库存_物料数量 "; 
			}		
			DBZenberia dBZenberia1=new DBZenberia(); 
			// The table name is only the DataSet key read back on the next line, so both strings
			// must match.
			dBZenberia1.ExecuteSelectCommand(strSql,"仓储库存_业务主表");
			ShowDataGrid(dBZenberia1.theDataSet.Tables["仓储库存_业务主表"]);  

		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.circs_main_down_Init);

		}
		#endregion

		private void circs_main_down_Init(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full; 
			}
			DataGridPro1.szColumnsWidth="80,80,60"; 
			DataGridPro1.bAllowMultiSelection=false; 

			// The DataField names must equal the query's column names, which is why 分配数量 is
			// aliased as 预约数量.
			strShowFileds=new string[4];
			strShowFileds[0]="批次编号";
			strShowFileds[1]="现有数量";
			strShowFileds[2]="预约数量";
			strShowFileds[3]="辅助数量";
			BoundColumn strCommandColumn; 
			for (int m=0;m<=strShowFileds.GetUpperBound(0);m++)
			{
				strCommandColumn=new BoundColumn();
				strCommandColumn.HeaderText=strShowFileds[m];
				strCommandColumn.DataField=strShowFileds[m];
				DataGridPro1.theDataGrid.Columns.Add(strCommandColumn);
			}

		}
	}
}
