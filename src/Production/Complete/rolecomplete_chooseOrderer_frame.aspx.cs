/*
 * Lists rows of 生产控制_工序不良 in a grid so that one can be picked by double-click. The first request
 * binds every row. On any request, a Session "Event" of "ShowAll" or "Search" reruns either the
 * full list or a 单据编号 substring search, and the event is then cleared. Double-clicking a row puts
 * its first cell in Session "ProductionID", sets window.returnValue to 'SubmitForm' and closes the
 * window. Columns are created at Init, so the query column names must match their DataField
 * values.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
//数据库用
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;

namespace brametra.Production.Complete
{
	public class rolecomplete_chooseOrderer_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by ShowAll and SearchResult, each of which opens and closes it around one reader.
		/// On a first request with a pending event both queries run, which works only because the
		/// first one closes the connection before the second opens it.
		/// </summary>
		private SqlConnection sqlconnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
	  			DataGridPro1.szColumnsWidth = "80,30"; 
				ShowAll();

			}


			//以下代码负责在相应的事件发生时，激活相应的方法
			if(Session["Event"]!=null)
			{
				string sEvent = Session["Event"].ToString();
				switch (sEvent)
				{
					// Runs after the first-load ShowAll, so the last binding in the request is the
					// one that is shown.
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
					case "Search":
						SearchResult();
						Session["Event"]=null;
						break;
				}
			}
		}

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
			this.Init += new System.EventHandler(this.rolecomplete_chooseOrderer_frame_Init);
		}
	
	
		//从dreader获得数据,同时绑定到自定义的datagrid上

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand sqlcommand = new SqlCommand();

			// 工序名称 is aliased to 工序代号 to match the DataField of the fourth bound column.
			sqlcommand.CommandText = "  SELECT  生产控制_工序不良.单据编号 ,生产控制_工序不良.单据行号 , " ;
			sqlcommand.CommandText += "	生产控制_工序不良.生产订单号 ,           生产控制_工序不良.工序名称 as 工序代号  " ;
			sqlcommand.CommandText += "	FROM 生产控制_工序不良     " ;
			sqlcommand.CommandText += "	ORDER BY 生产控制_工序不良.单据编号          ASC,   生产控制_工序不良.单据行号          ASC  " ;

			sqlcommand.Connection=sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader dreader = sqlcommand.ExecuteReader();

			ShowDataGrid(dreader);

			dreader.Close();
			sqlconnection1.Close();
		}

		private void SearchResult()
		{
			SqlCommand sqlcommand = new SqlCommand();
			sqlcommand.CommandText ="SELECT  生产控制_工序不良.单据编号 ,生产控制_工序不良.单据行号  , " ;
			sqlcommand.CommandText += "	生产控制_工序不良.生产订单号 ,           生产控制_工序不良.工序名称  as 工序代号  " ;
			sqlcommand.CommandText +=  "	FROM 生产控制_工序不良  Where  (生产控制_工序不良.单据编号 like '%' + @EventArg + '%' )   " ;
			sqlcommand.CommandText += "	ORDER BY 生产控制_工序不良.单据编号          ASC,   生产控制_工序不良.单据行号          ASC  " ;
			// Session "EventArg" must be set before a "Search" event. The text goes in as a
			// parameter and is wrapped in % on the server, so "05" matches any 单据编号 containing 05.
			sqlcommand.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));

			sqlcommand.Connection=sqlconnection1;
			sqlconnection1.Open();
			SqlDataReader dreader = sqlcommand.ExecuteReader();

			ShowDataGrid(dreader);

			dreader.Close();
			sqlconnection1.Close();

			Session["EventArg"]=null;

		}

		//当用户双击行时，显示该行的基本信息

		private void DblclickRowd(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{

			// Cells[0] is the 单据编号 column, the first one added at Init.
			string strSelected = ((TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim();
				
			Session.Add("ProductionID",strSelected);
			
			JSUtil.ExecuteBlock(this,"window.returnValue='SubmitForm'");
			JSUtil.CloseWindow(this);
						
		}

	
		private void rolecomplete_chooseOrderer_frame_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);


			//添加初始列

			string [] headinfor ={"单据编号","单据行号","生产订单号","工序代号"};


			for(int i=0;i<headinfor.Length;i++)
			{
				System.Web.UI.WebControls.BoundColumn TempCol=new System.Web.UI.WebControls.BoundColumn();

				TempCol.HeaderText =headinfor[i];
				TempCol.DataField =headinfor[i];
				DataGridPro1.theDataGrid.Columns.Add(TempCol);
			}
		}

		
	}
}
