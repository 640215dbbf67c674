/*
 * Shows the rows from CG_plan14_main_query in a grid with seven columns built during Init. On a
 * first request the procedure runs with a null number. When plan14_left submits this frame's form
 * with leftkey in the action, the trimmed key is queried instead. Each query opens the page's
 * connection, binds a data reader to the grid, and closes both in a finally block.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Query
{
	public class plan14_main : System.Web.UI.Page
	{
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);  
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		//重写查询功能函数
		private void ShowQueryResult(string strNum)
		{			
			SqlCommand myCommand=new SqlCommand("CG_plan14_main_query",sqlConnection1);			
			myCommand.CommandType=System.Data.CommandType.StoredProcedure;
			myCommand.CommandTimeout=360;
			
			myCommand.Parameters.Add("@num",SqlDbType.VarChar,20);			
			if(strNum.Equals(""))
			{
				myCommand.Parameters["@num"].Value=System.DBNull.Value;
			}
			else
			{
				myCommand.Parameters["@num"].Value=strNum;
			}
		


			myCommand.Connection.Open();	
			
			// The reader starts as null so that the finally block can tell whether ExecuteReader
			// returned one. If it throws, only the connection is closed.
			SqlDataReader myReader=null;
			try
			{
			myReader=myCommand.ExecuteReader();
			
			DataGridPro1.DataSource=myReader;	
			DataGridPro1.DataBind();
		
			myReader.Close();	
	
			}
			finally
			{
				// Because this runs in finally, the reader and the connection are released even
				// when DataBind throws.
				if(myReader!=null) myReader.Close();
				myCommand.Connection.Close();
			}
		}

		//回车执行查询
		private void Page_Load(object sender, System.EventArgs e)
		{
			///自动查询，根据根节点查换行查询结果
			if(!IsPostBack)
			{
				ShowQueryResult("");
			}

			//根据左边换行查询查询结果
			if(Request.QueryString["leftkey"]!=null)
			{
				// On the submit from the left frame, the leftkey value is already URL-decoded, so
				// "A+1" arrives here as "A 1" before trimming.
				ShowQueryResult(Request.QueryString["leftkey"].ToString().Trim());
			}
		}
		
		protected override void OnInit (EventArgs e)
		{
			// InitializeComponent must come before base.OnInit, because base.OnInit raises Init
			// and the handler that builds the columns has to be attached by then.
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
			this.Init += new System.EventHandler(this.plan14_main_Init);

		}	
		

		//绑定DataGridPro
		private void plan14_main_Init(object sender, System.EventArgs e)
		{
			

			//绑定DataGrid结果列
			string[] arrColumn={"销售订单号","行号","审核日期","完工日期","建议计划量","未规划数量","类型"};

			this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			
			// The header text and the data field share each name, so the procedure's result
			// columns must match these seven names exactly.
			for (int i=0;i<=arrColumn.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=arrColumn[i];			
				boundColumn.DataField=arrColumn[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundColumn);	
			}		
			this.DataGridPro1.theDataGrid.Width=850;			
		}
	}
}
