/*
 * Shows purchase inquiry records in one of four grids, on a page that needs a logged-in session.
 * At Init, query_main_Init builds each grid's bound columns from the four enums, whose member
 * names serve as both headers and field names. At Load, Page_Load binds fixed queries on the first
 * request and picks the visible grid from query-string flags. It then runs any SQL text left in
 * Session under myQueryCondition1 to 4, clearing each one after use. The ItemDataBound handlers
 * cut date cells to short dates, relying on the column positions the enums set.
 */
using System ;
using System.Web ;
using System.Web.SessionState ;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Web.UI.HtmlControls ;
using System.Data.SqlClient ;
using System.Configuration ;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// query_main 的摘要说明。
	/// </summary>
	public class query_main : System.Web.UI.Page
	{
		/// <summary>
		/// Grids 1 and 2 get eight columns each and grids 3 and 4 get six; the ShowTable methods
		/// decide which one is visible.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1 ;
		protected brametra.CustomControl.DataGridPro DataGridPro2 ;
		protected brametra.CustomControl.DataGridPro DataGridPro3;
		protected brametra.CustomControl.DataGridPro DataGridPro4;
		/// <summary>
		/// ShowNone and ShowData share this connection and open and close it around every bind, so
		/// it is closed between calls and each call can reopen it.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection (ConfigurationSettings.AppSettings ["BrametraSqlConnectionString"]);
		#region 常量定义
		/// <summary>
		/// Joins 供应商 to 供应商编号 while also requiring 供应商 to be NULL; a NULL never satisfies an
		/// equality join, so this returns no rows and gives the grid an empty result to bind.
		/// </summary>
		private const string myconst1="SELECT 采购进货_询价子表.供应商, 基础信息_供应商档案.供应商简称,采购进货_询价子表.单价, 采购进货_询价子表.有效时间, 采购进货_询价子表.询价时间, 采购进货_询价子表.货币名称,采购进货_询价子表.税率, 采购进货_询价子表.含税单价 FROM 采购进货_询价子表,基础信息_供应商档案 WHERE  采购进货_询价子表.供应商 = 基础信息_供应商档案.供应商编号 and 采购进货_询价子表.供应商 IS NULL ";
		/// <summary>
		/// Returns only inquiry rows whose 供应商 is NULL, joined to their material on 物料编号.
		/// </summary>
		private const string myconst2="SELECT 采购进货_询价子表.供应商, 采购进货_询价子表.物料编号,物料档案_基本档案.物料名称, 采购进货_询价子表.单价,采购进货_询价子表.有效时间, 采购进货_询价子表.询价时间,采购进货_询价子表.货币名称, 采购进货_询价子表.税率, 采购进货_询价子表.含税单价 FROM 采购进货_询价子表,物料档案_基本档案 WHERE 采购进货_询价子表.物料编号 = 物料档案_基本档案.物料编号 AND 采购进货_询价子表.供应商 IS NULL ";
		/// <summary>
		/// myconst3 and myconst4 have the same text; each returns only rows whose 物料编号 is NULL.
		/// </summary>
		private const string myconst3="SELECT 货币名称, 单价, 含税单价, 询价时间, 有效时间, 税率, 供应商 FROM 采购进货_询价子表 WHERE 物料编号 IS NULL ";
		private const string myconst4="SELECT 货币名称, 单价, 含税单价, 询价时间, 有效时间, 税率, 供应商 FROM 采购进货_询价子表 WHERE 物料编号 IS NULL ";
		#endregion

		#region enum ColName{...}
		/// <summary>
		/// Member order sets column order and the cell indices the ItemDataBound handlers use: in
		/// ColName1 and ColName2, index 5 is 询价时间 and 6 is 有效时间. Each name becomes a DataField, so
		/// it must match a field in the bound result.
		/// </summary>
		private enum ColName1
		{
			供应商,
			供应商简称,
			货币名称,
			单价,
			含税单价,
			询价时间,
			有效时间,
			税率
		}

		private enum ColName2
		{
			物料编号,
			物料名称,
			货币名称,
			单价,
			含税单价,
			询价时间,
			有效时间,
			税率
		}

		/// <summary>
		/// In ColName3 and ColName4, index 3 is 询价时间 and 4 is 有效时间, which are the cells
		/// DataGridPro3_ItemDataBound and DataGridPro4_ItemDataBound reformat.
		/// </summary>
		private enum ColName3
		{
			货币名称,
			单价,
			含税单价,
			询价时间,
			有效时间,
			税率
		}

		private enum ColName4
		{
			货币名称,
			单价,
			含税单价,
			询价时间,
			有效时间,
			税率
		}
		#endregion

		#region private void ShowNone(CustomControl.DataGridPro item,string strs){...}
		/// <summary>
		/// Runs strs on the shared connection and binds the reader straight to the grid. The reader
		/// must stay open until DataBind has read every row; only then are the reader and the
		/// connection closed. Page_Load uses this method for the fixed queries.
		/// </summary>
		private void ShowNone(brametra.CustomControl.DataGridPro item,string strs)
		{

			SqlDataReader dr;
			SqlCommand sc2=new SqlCommand();
			sc2.Connection=sqlConnection1;
			sc2.CommandText = strs;
			sqlConnection1.Open();
			dr=sc2.ExecuteReader();
			item.DataSource=dr;
			item.DataBind();
			dr.Close();
			sqlConnection1.Close();

		}
		#endregion

		#region private void ShowData(CustomControl.DataGridPro item,string strs){...}
		/// <summary>
		/// Same steps as ShowNone, used for the SQL text taken from Session, so strs is executed
		/// exactly as given.
		/// </summary>
		private void ShowData(brametra.CustomControl.DataGridPro item,string strs)
		{

			SqlDataReader dr;
			SqlCommand sc2=new SqlCommand();
			sc2.Connection=sqlConnection1;
			sc2.CommandText = strs;
			sqlConnection1.Open();
			dr=sc2.ExecuteReader();
			item.DataSource=dr;
			item.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}
		#endregion

		#region private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e){...}
		/// <summary>
		/// ItemIndex is -1 for header, footer and pager rows, so only data rows are touched. A
		/// BoundColumn renders a null or empty value as &amp;nbsp;, and that cell is skipped
		/// because DateTime.Parse would throw on it. Cells 5 and 6 hold 询价时间 and 有效时间, so a
		/// date-and-time value loses its time part and is shown as a short date in the server's
		/// current culture.
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[5].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[5].Text=DateTime.Parse(((TableRow)e.Item).Cells[5].Text.ToString()).ToShortDateString();
			}

			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[6].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[6].Text=DateTime.Parse(((TableRow)e.Item).Cells[6].Text.ToString()).ToShortDateString();
			}
		}
		#endregion
		
		#region private void DataGridPro2_ItemDataBound(object sender, DataGridItemEventArgs e){...}
		/// <summary>
		/// Same as DataGridPro1_ItemDataBound, because ColName2 also puts the two time columns at
		/// cells 5 and 6.
		/// </summary>
		private void DataGridPro2_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[5].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[5].Text=DateTime.Parse(((TableRow)e.Item).Cells[5].Text.ToString()).ToShortDateString();
			}
			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[6].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[6].Text=DateTime.Parse(((TableRow)e.Item).Cells[6].Text.ToString()).ToShortDateString();
			}
		}
		#endregion

		#region private void DataGridPro3_ItemDataBound(object sender, DataGridItemEventArgs e){...}
		/// <summary>
		/// ColName3 puts 询价时间 and 有效时间 at cells 3 and 4, so those cells become short dates, with
		/// the same header-row and &amp;nbsp; checks.
		/// </summary>
		private void DataGridPro3_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[3].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[3].Text=DateTime.Parse(((TableRow)e.Item).Cells[3].Text.ToString()).ToShortDateString();
			}

			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[4].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[4].Text=DateTime.Parse(((TableRow)e.Item).Cells[4].Text.ToString()).ToShortDateString();
			}
		}
		#endregion
		
		#region private void DataGridPro4_ItemDataBound(object sender, DataGridItemEventArgs e){...}
		/// <summary>
		/// Mirrors DataGridPro3_ItemDataBound, because ColName4 has the same layout.
		/// </summary>
		private void DataGridPro4_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[3].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[3].Text=DateTime.Parse(((TableRow)e.Item).Cells[3].Text.ToString()).ToShortDateString();
			}

			if(e.Item.ItemIndex!=-1 && ((TableRow)e.Item).Cells[4].Text!="&nbsp;")
			{
				((TableRow)e.Item).Cells[4].Text=DateTime.Parse(((TableRow)e.Item).Cells[4].Text.ToString()).ToShortDateString();
			}
		}
		#endregion
		
		#region private void ShowTable1(){...}
		/// <summary>
		/// Each ShowTable method sets all four Visible flags, so exactly one grid shows and a later
		/// call fully replaces an earlier one.
		/// </summary>
		private void ShowTable1()
		{
			DataGridPro1.Visible=true;
			DataGridPro2.Visible=false;
			DataGridPro3.Visible=false;
			DataGridPro4.Visible=false;
		
		}
		#endregion
		
		#region private void ShowTable2(){...}
		private void ShowTable2()
		{
			DataGridPro1.Visible=false;
			DataGridPro2.Visible=true;
			DataGridPro3.Visible=false;
			DataGridPro4.Visible=false;
		}
		#endregion
		
		#region private void ShowTable3(){...}
		private void ShowTable3()
		{
			DataGridPro1.Visible=false;
			DataGridPro2.Visible=false;
			DataGridPro3.Visible=true;
			DataGridPro4.Visible=false;
		}
		#endregion
		
		#region private void ShowTable4(){...}
		private void ShowTable4()
		{
			DataGridPro1.Visible=false;
			DataGridPro2.Visible=false;
			DataGridPro3.Visible=false;
			DataGridPro4.Visible=true;
		}
		#endregion
		
		#region private void Page_Load(object sender, System.EventArgs e){...}
		/// <summary>
		/// Later steps override earlier ones. The query-string flags are checked from show0 to
		/// show3, then nodate1 to nodate4, and the Session queries come last, so when several
		/// apply, the last one processed decides the visible grid.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a non-empty uid, the user is sent to the login page and the return keeps the
			// rest of this method from running.
			if (Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End ();
				return;
			}

			// On the first request every grid is bound once, so each has a bound result before any
			// flag or Session query is applied.
			if(!Page.IsPostBack)
			{
				ShowNone(DataGridPro1,myconst1);
				ShowNone(DataGridPro2,myconst2);
				ShowNone(DataGridPro3,myconst3);
				ShowNone(DataGridPro4,myconst4);
			}
			if (Request.QueryString["show0"]!=null)
			{
				this.ShowTable1();
			}
			if (Request.QueryString["show1"]!=null)
			{
				this.ShowTable2();
			}
			
			if (Request.QueryString["show2"]!=null)
			{
				this.ShowTable3();
			}

			if (Request.QueryString["show3"]!=null)
			{
				this.ShowTable4();
			}

			// A nodate flag both shows its grid and rebinds it with its fixed query, even on a
			// postback.
			if (Request.QueryString["nodate1"]!=null)
			{
				this.ShowTable1();

				ShowNone(DataGridPro1,myconst1);
			}
			if (Request.QueryString["nodate2"]!=null)
			{
				this.ShowTable2();
				ShowNone(DataGridPro2,myconst2);
			}

			if (Request.QueryString["nodate3"]!=null)
			{
				this.ShowTable3();
				ShowNone(DataGridPro3,myconst3);
			}

			if (Request.QueryString["nodate4"]!=null)
			{
				this.ShowTable4();
				ShowNone(DataGridPro4,myconst4);
			}
			// The handler is attached before ShowData binds, because ItemDataBound fires during
			// DataBind; binds made earlier in this request keep their raw date text. The stored
			// text is run as the command and then set to null, so it is used only once and a later
			// request falls back to the other steps.
			if(Session["myQueryCondition1"]!=null)
			{
				DataGridPro1.theDataGrid.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
				ShowData(DataGridPro1,Session["myQueryCondition1"].ToString());
				Session["myQueryCondition1"]=null;
				ShowTable1();
			}
			if (Session["myQueryCondition2"] != null)
			{
				DataGridPro2.theDataGrid.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro2_ItemDataBound);
				ShowData(DataGridPro2,Session["myQueryCondition2"].ToString());
				Session["myQueryCondition2"] = null;
				ShowTable2();
			}
			if (Session["myQueryCondition3"]!=null)
			{
				DataGridPro3.theDataGrid.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro3_ItemDataBound);
				ShowData(DataGridPro3,Session["myQueryCondition3"].ToString());
				Session["myQueryCondition3"]=null;
				ShowTable3();
			}
			if (Session["myQueryCondition4"]!=null)
			{
				DataGridPro4.theDataGrid.ItemDataBound  += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro4_ItemDataBound);
				ShowData(DataGridPro4,Session["myQueryCondition4"].ToString());
				Session["myQueryCondition4"]=null;
				ShowTable4();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks query_main_Init to Init before base.OnInit raises that event,
		/// so the columns are built during this call.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.query_main_Init);
		}
		#endregion

		#region private void query_main_Init(object sender, System.EventArgs e){...}
		/// <summary>
		/// Builds the columns on every request, before Page_Load binds data into them. Each array
		/// size must equal its enum's member count: casting a number outside the enum makes
		/// ToString return its digits, which would become a header and a field name.
		/// </summary>
		private void query_main_Init(object sender, System.EventArgs e)
		{
			BoundColumn TempColumn;
			string[] ColName;

			#region DataGridPro1
			ColName = new string[8];
			
			//添加表头,初始化DataGrid
			for (int i=0;i<ColName.Length;i++)
			{
				ColName[i] = ((ColName1) i).ToString();
			}

			for (int i=0;i<=ColName.GetUpperBound(0);i++) 
			{
				TempColumn = new BoundColumn();
				TempColumn.HeaderText = ColName[i];
				TempColumn.DataField = ColName[i];
				DataGridPro1.theDataGrid.Columns.Add(TempColumn);
			}
			
			// Alignment, the 676 width and disabled selection are applied the same way to all four
			// grids.
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full ;
			DataGridPro1.theDataGrid.Width= Unit.Parse("676");//设置要显示的宽度为控件宽度676px
			DataGridPro1.bAllowSelection=false;
			#endregion

			#region DataGridPro2
			ColName = new string[8];
			
			//添加表头,初始化DataGrid
			for (int i=0;i<ColName.Length;i++)
			{
				ColName[i] = ((ColName2) i).ToString();
			}

			for (int i=0;i<=ColName.GetUpperBound(0);i++) 
			{
				TempColumn = new BoundColumn();
				TempColumn.HeaderText = ColName[i];
				TempColumn.DataField = ColName[i];
				DataGridPro2.theDataGrid.Columns.Add(TempColumn);
			}
			
			DataGridPro2.Align=brametra.CustomControl.DataGridPro.GridAlign.Full ;
			DataGridPro2.theDataGrid.Width= Unit.Parse("676");//设置要显示的宽度为控件宽度676px
			DataGridPro2.bAllowSelection=false;
			#endregion

			#region DataGridPro3
			ColName = new string[6];
			
			//添加表头,初始化DataGrid
			for (int i=0;i<ColName.Length;i++)
			{
				ColName[i] = ((ColName3) i).ToString();
			}

			for (int i=0;i<=ColName.GetUpperBound(0);i++) 
			{
				TempColumn = new BoundColumn();
				TempColumn.HeaderText = ColName[i];
				TempColumn.DataField = ColName[i];
				DataGridPro3.theDataGrid.Columns.Add(TempColumn);
			}
			
			DataGridPro3.Align=brametra.CustomControl.DataGridPro.GridAlign.Full ;
			DataGridPro3.theDataGrid.Width= Unit.Parse("676");//设置要显示的宽度为控件宽度676px
			DataGridPro3.bAllowSelection=false;
			#endregion

			#region DataGridPro4
			ColName = new string[6];
			
			//添加表头,初始化DataGrid
			for (int i=0;i<ColName.Length;i++)
			{
				ColName[i] = ((ColName4) i).ToString();
			}

			for (int i=0;i<=ColName.GetUpperBound(0);i++) 
			{
				TempColumn = new BoundColumn();
				TempColumn.HeaderText = ColName[i];
				TempColumn.DataField = ColName[i];
				DataGridPro4.theDataGrid.Columns.Add(TempColumn);
			}
			
			// The last grid gets the same width, alignment and selection settings as the other
			// three.
			DataGridPro4.Align=brametra.CustomControl.DataGridPro.GridAlign.Full ;
			DataGridPro4.theDataGrid.Width= Unit.Parse("676");//设置要显示的宽度为控件宽度676px
			DataGridPro4.bAllowSelection=false;
			#endregion
		}
		#endregion
	}
}
