/*
 * Lists salespeople from 基础信息_员工编号 whose 销售 value is '1' or '3', showing either all of them or
 * those matching Session["EventArg"] according to a Session["Event"] value that is cleared once
 * handled. Selecting a row stores its 业务员编号 in Session["Selection"] and resubmits the top frame's
 * form. Double-clicking stores it in Session["PersonnalID"], sets the window's return value and
 * closes the window.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	业务员选择窗口页.
	/// </summary>
	public class personnel_choose_main : System.Web.UI.Page
	{
		/// <summary>
		/// Opened and closed around each query; the reader must finish binding before it is closed.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//转义SQL字符串中的单引号
		private static string SqlText(string strValue)
		{
			return strValue==null ? "" : strValue.Replace("'","''");
		}

		//搜索
		private void ShowSearchResult()
		{
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;
			// The same term is matched as a substring of both the code and the name, so the term
			// 12 matches code A123 or any name containing 12. Quotes are escaped, while % and _
			// keep their LIKE meaning.
			mySqlCmd.CommandText=string.Format(" select 其它编号 AS 业务员编号,员工姓名 AS 姓名 from 基础信息_员工编号  where ((销售 ='1' or 销售 ='3' ) and (其它编号 like '%{0}%' or 员工姓名 like '%{1}%' )) ",SqlText(Session["EventArg"].ToString()),SqlText(Session["EventArg"].ToString()));				
			 sqlConnection1.Open();
			SqlDataReader dataReader =mySqlCmd.ExecuteReader();

			// The reader is bound directly, so the connection stays open until DataBind has
			// consumed every row.
			ShowDataGrid(dataReader);		

			dataReader.Close();
			sqlConnection1.Close();	
		}

		//把查询结果绑定到数据网格
		private void ShowDataGrid(SqlDataReader dataReader)
		{			
			//显示数据网格			
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		//显示所有业务员
		private void ShowAll()
		{			
			SqlCommand mySqlCmd=new SqlCommand();
			mySqlCmd.Connection=sqlConnection1;
			mySqlCmd.CommandText=" select 其它编号 AS 业务员编号,员工姓名 AS 姓名 from 基础信息_员工编号  where (销售 ='1' or 销售 ='3' ) ";
			sqlConnection1.Open();
			SqlDataReader dataReader=mySqlCmd.ExecuteReader();		
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

		//选择发生改变
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection, int iMouseClickedRowIndex)
		{ 
			string strTemp;
			// -1 means no row is selected, and any earlier selection is then cleared from the
			// session.
			int iTemp=DataGridPro1.GetFirstSelectedItemIndex();
			if(iTemp==-1)
			{
				Session["Selection"]=null;
			}
			else
			{
				strTemp=((TableRow)(DataGridPro1.theDataGrid.Items[iTemp])).Cells[0].Text;//Cells[0]里面是业务员编号
				// Empty cells render as &nbsp;, which is stripped so an empty code becomes an
				// empty string.
				strTemp=strTemp.Replace("&nbsp;","");

				Session.Add("Selection",strTemp);			
			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].personnel_choose_top");
		}
		//双击
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string strTemp;
			int iTemp=DataGridPro1.GetFirstSelectedItemIndex();
			// Reads the first selected item rather than the double-clicked row index.
			strTemp=((TableRow)(DataGridPro1.theDataGrid.Items[iTemp])).Cells[0].Text;//Cells[0]里面是业务员编号
			strTemp=strTemp.Replace("&nbsp;","");
			Session.Add("PersonnalID",strTemp);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}						

			// Handlers are attached on every request because each request creates a new page
			// instance.
			DataGridPro1.functionSelectedIndexChangedEventHandler +=
				new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
		
			
			// The first load lists everyone; a pending Event below may bind the grid again.
			if(!Page.IsPostBack)
			{	
				ShowAll();
			}
					
			// Each event is cleared after handling so a later postback does not repeat it.
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll();
						Session["Event"] = null;
						break;

					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.personnel_choose_main_Init);
		}

		#endregion


		private void personnel_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection = false;
			// Two widths for the two columns added below.
			DataGridPro1.szColumnsWidth = "100,100";//设置列宽，最好为偶数
			//设置"搜索结果"窗口显示的对应的数据库中的字段
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// These field names equal the SQL aliases, so the bound columns pick up the query's
			// columns.
			string[] strFileds = new string[2];
			strFileds[0] = "业务员编号";
			strFileds[1] = "姓名";
			for(int i = 0; i <= strFileds.GetUpperBound(0); i ++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strFileds[i];
				boundColumn.DataField = strFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
			
		}
	}
}
