/*
 * Lists area codes and names in a grid for picking in a dialog. The table is loaded on the first
 * request and whenever Session "Event" is "ShowAll". "Search" filters the table kept in ViewState
 * by the text in Session "EventArg". Each event is cleared once handled. Double-clicking a row
 * stores "code .name" in Session "strAreaID", sets the dialog's return value to 'SubmitForm' and
 * closes the parent window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// areaid_choose_main 的摘要说明。
	/// </summary>
	public class areaid_choose_main : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//显示全部信息
		private  void ShowAll()
		{
			string[] arrColumnName;
			SqlDataAdapter dataAdapter = new SqlDataAdapter();
			SqlCommand dbCommand = new SqlCommand();
			DataSet  dsTemp = new DataSet();
			
			dbCommand.Connection = this.sqlConnection1;
			dataAdapter.SelectCommand = dbCommand;
		
			//该表的字段名字符串数组
			arrColumnName=new string[2];
			// The alias makes the column name match the DataField of the bound column added in the
			// Init handler.
			arrColumnName[0]="分类编号  as  地区编号";
			arrColumnName[1]="地区名称";

			// Builds "select <col0>,<col1> from <table>" from the array, so more columns can be
			// added to it.
			dbCommand.CommandText="select "+arrColumnName[0];
			for(int i=1;i<=arrColumnName.GetUpperBound(0);i++)
			{
				dbCommand.CommandText=dbCommand.CommandText+","+arrColumnName[i];
			}

			dbCommand.CommandText=dbCommand.CommandText+string.Format(" from   基础信息_地区分类 ");

			// Closing first means an already open connection does not make Open throw.
			sqlConnection1.Close();
			sqlConnection1.Open();
			dataAdapter.Fill(dsTemp);

			DataTable tblTemp;
			tblTemp = dsTemp.Tables[0];  

			sqlConnection1.Close();

			this.DataGridPro1.DataSource = tblTemp;
			this.DataGridPro1.DataBind();
			// The table is kept in ViewState so a later Search postback can filter it without
			// querying again.
			this.ViewState.Add("tblShowBom",tblTemp);
		}

		//传值
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int iTempRow = iMouseDblClickedRowIndex;
			// Cells "A1" and "East" give "A1 .East". The two parts are joined by a space and a
			// dot.
			string strTemp = this.DataGridPro1.theDataGrid.Items[iTempRow].Cells[0].Text.Trim().ToString() + " ." + this.DataGridPro1.theDataGrid.Items[iTempRow].Cells[1].Text.Trim().ToString();
			Session.Add("strAreaID",strTemp);
			string strJStmp = "" ;
			strJStmp += "window.returnValue='SubmitForm';\n" ;
			strJStmp += "window.parent.close()" ;
			JSUtil.ExecuteStartup(this,strJStmp);
		}

		//搜索
		private void ShowSearchResult()
		{
			if(this.ViewState["tblShowBom"]==null)
				return;

			DataTable tblTemp = (DataTable)this.ViewState["tblShowBom"];
			string strTemp=null;
			bool blTemp=false;
								
			if(Session["EventArg"]!=null)
			{
				strTemp = Session["EventArg"].ToString();
			}

			// Keeps a row when any of its cells contains the search text. After RemoveAt the next
			// row moves into index i, so i is stepped back to check it.
			for(int i=0;i<tblTemp.Rows.Count;i++)
			{
				blTemp=false;

				for(int j=0;j<tblTemp.Columns.Count;j++)
				{
					if(tblTemp.Rows[i][j].ToString().IndexOf(strTemp)!=-1)
					{
						blTemp=true;
						break;
					}
				}
				if(blTemp==false)
				{
					tblTemp.Rows.RemoveAt(i);
					i--;
				}
				
			}
			DataGridPro1.DataSource = tblTemp;
			DataGridPro1.DataBind();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(this.Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			//传值
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth = "80,300";
				ShowAll();
			}

			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					//显示全部
					case "ShowAll":
						ShowAll();
						// Clearing the event makes it run once. The top frame does not clear it
						// when it submits this frame.
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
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
			this.ID = "areaid_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.prefix_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs at Init, before Load, on every request. It adds one bound column per header, and
		/// each column's DataField is the header text, so it matches the query's column names.
		/// </summary>
		private void prefix_choose_main_Init(object sender, System.EventArgs e)
		{
			//设置DataGrid
			System.Web.UI.WebControls.BoundColumn boundcolumn;
			string[] arrHeader = new string[2];
			arrHeader[0] = "地区编号"; 
			arrHeader[1] = "地区名称";
			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection = false;
			for(int i = 0;i<=arrHeader.GetUpperBound(0);i++)
			{
				boundcolumn = new BoundColumn();
				boundcolumn.HeaderText = arrHeader[i];
				boundcolumn.DataField = arrHeader[i];
				this.DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}

		}
	}
}
