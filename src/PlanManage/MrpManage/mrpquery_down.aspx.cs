/*
 * Lists rows of 计划管理_物料需求计划 in a DataGridPro, filtered by the criteria mrpquery_top leaves in
 * session. Init adds one bound column per name in Columnlist. Load runs the query only when the
 * session flag mrpquery_top_Disp equals "mrpquery_topDisp", and removes the flag first, so the
 * data shows once per query request. ShowAll moves the criteria Hashtable from session into view
 * state, adds one parameterised AND clause per non-empty criterion and binds a data reader.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web;
	using System.Data.SqlClient;
	using System.Collections;
    using System.Configuration;

	using brametra.CustomControl;

	public class mrpquery_down : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without the flag, for example on a plain load, the grid stays empty.
			if(Session["mrpquery_top_Disp"] != null && Session["mrpquery_top_Disp"].Equals("mrpquery_topDisp"))
			{
				 DataGridPro1.bAllowMultiSelection=false;
				 DataGridPro1.bAllowSelection=false;
				 Session.Remove("mrpquery_top_Disp");
				 ShowAll();
			}			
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
			this.Init += new System.EventHandler(this.mrpquery_down_Init);

		}
		#endregion
		#endregion 

		#region  ShowAll
		private void ShowAll()
		{
			int myElementCount = 0;
			//连接数据库服务器
		    SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

            //创建SqlCommand对象为查询记录做准备
            SqlCommand myCommand = new SqlCommand(null, myConnection);
            // The fixed WHERE lets every optional condition below start with AND.
            string SqlCommandText =
                " SELECT 物料编号, 需求日期, 分配数量, 在单数量, 计划库存, 毛需求, 净需求, MRP计划,  开始日期, BOM级次, 备注  " +
                " FROM 计划管理_物料需求计划 " +
                " WHERE 物料编号 IS NOT NULL ";

			//如果Hashtable不为空则为查询方法
			if(Session["mrpquery_topHashSet"] != null)
			{
				// The criteria move from session into view state, so only this one request
				// consumes them; without a Hashtable in session the page only shows an alert.
				ViewState.Add("mrpquery_topHashSet", Session["mrpquery_topHashSet"]);
				Session.Remove("mrpquery_topHashSet");
				myElementCount=((Hashtable)ViewState["mrpquery_topHashSet"]).Count; //Hashtable集合长度

				try
				{
					// A missing key makes the Hashtable return null and ToString throw; the catch
					// turns that into an alert and no query runs. mrpquery_top sets all six keys.
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["StartDate"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 需求日期 >= @StartDate ";
						// Values are passed as strings and SQL Server converts them to the column
						// types. Text it cannot convert fails at ExecuteReader, where the finally
						// block still closes the connection.
						myCommand.Parameters.Add("@StartDate", ((Hashtable)ViewState["mrpquery_topHashSet"])["StartDate"].ToString());
					}
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["EndDate"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 需求日期 <= @EndDate ";
						myCommand.Parameters.Add("@EndDate", ((Hashtable)ViewState["mrpquery_topHashSet"])["EndDate"].ToString());
					}
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["StartID"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 物料编号 >= @StartID ";
						myCommand.Parameters.Add("@StartID", ((Hashtable)ViewState["mrpquery_topHashSet"])["StartID"].ToString());
					}
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["EndID"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 物料编号 <= @EndID ";
						myCommand.Parameters.Add("@EndID", ((Hashtable)ViewState["mrpquery_topHashSet"])["EndID"].ToString());
					}
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["StartAmount"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 净需求 >= @StartAmount ";
						myCommand.Parameters.Add("@StartAmount", ((Hashtable)ViewState["mrpquery_topHashSet"])["StartAmount"].ToString());
					}
					if (((Hashtable)ViewState["mrpquery_topHashSet"])["EndAmount"].ToString() != "")
					{
						SqlCommandText = SqlCommandText + " AND 净需求 <= @EndAmount ";
						myCommand.Parameters.Add("@EndAmount", ((Hashtable)ViewState["mrpquery_topHashSet"])["EndAmount"].ToString());
					}
				}
				catch
				{
					JSUtil.Alert(this,"Sorry ,Please try again");
					return;
				}
			}
			else
			{
				JSUtil.Alert(this,"Sorry ,Please try again");
				return;
			}
			SqlDataReader myReader = null;
			try
			{
				myConnection.Open();//打开数据库连接
				//为Command准备序列
				myCommand.CommandText = SqlCommandText;
				// With CloseConnection, closing the reader also closes the connection; the finally
				// block closes both either way.
				myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				DataGridPro1.DataSource = myReader;
				DataGridPro1.DataBind();
			}
			finally
			{
				if (myReader != null)
				{
					myReader.Close();
				}
				myConnection.Close();
			}
		}
		#endregion
       
		//mrpquery_down DatagridPro初始化过程________________________
		private void mrpquery_down_Init(object sender, System.EventArgs e)
		{
			//gridpro初始化
			//创建数据框中的内容
			BoundColumn myColumn;
			// Each name serves as both header and DataField, so it must exactly match a column in
			// ShowAll's SELECT.
			string[] Columnlist={"物料编号","需求日期","分配数量","在单数量","计划库存","毛需求","净需求","MRP计划","开始日期","BOM级次","备注"};
			DataGridPro1.Left = 8;

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;

			for(int i=0;i<=Columnlist.GetUpperBound(0);i++)
			{
				myColumn=new BoundColumn();
				myColumn.HeaderText=Columnlist[i];
				myColumn.DataField=Columnlist[i];
				DataGridPro1.theDataGrid.Columns.Add(myColumn);
			}
		}
	}
}
