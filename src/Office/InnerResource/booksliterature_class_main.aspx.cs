/*
 * Lists book category names from 协同办公_图书类别 in a DataGridPro grid and runs a command that another
 * frame leaves in Session["Event"]: "ShowAll", "Search" (a substring match on Session["EventArg"])
 * or "Filter" (a condition built by DBUtil.ParameterizeFilter). Init adds the grid's one bound
 * column before Load binds data. Load wires the grid handlers, shows all rows on the first
 * request, then runs and clears any pending command. Selection changes put the chosen names in
 * Session["DataGridSelection"] and resubmit the top frame's form. A double-click stores one name
 * in Session["BookClassID"] and closes the window.
 */
namespace brametra.Office.InnerResource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;

	public class booksliterature_class_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		// 声明数据访问层对象
		protected DBZenberia ff_database=new DBZenberia();

		private void ShowSearchResult()
		{
			// Single quotes are doubled so the search text stays inside the LIKE literal; for
			// example, O'Neil becomes O''Neil and matches names containing it.
			string sqlSelectStr =string.Format(" select 类别名称 AS 图书类别 from 协同办公_图书类别 " 
				+ " where ( 类别名称 like '%{0}%' ) "

				+ " ORDER BY 类别名称",Session["EventArg"].ToString().Replace("'","''")) ;

			ff_database.ExecuteSelectCommand(sqlSelectStr,"result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void ShowFilterResult()
		{
			// Session["EventArg"] and ff_database.theSqlSelectCommand both go to
			// DBUtil.ParameterizeFilter, and the text it returns becomes the WHERE condition.
			string sqlSelectStr =string.Format(" select 类别名称 AS 图书类别 from 协同办公_图书类别 "
				+ " where ( {0} ) "

				+ " ORDER BY 类别名称",DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),ff_database.theSqlSelectCommand)) ;

			ff_database.ExecuteSelectCommand(sqlSelectStr,"filterresult");
			ShowDataGrid(ff_database.theDataSet.Tables["filterresult"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			ff_database.ExecuteSelectCommand("select 类别名称 AS 图书类别 from 协同办公_图书类别 ORDER BY 类别名称","result");
			ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		//控制行变化事件
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// Despite the name, this is the first selected row index; -1 means nothing is
			// selected, so the selection is cleared and the top frame is still resubmitted to see
			// that.
			int iMaxSelected = DataGridPro1.GetFirstSelectedItemIndex();
			if (-1 == iMaxSelected)
			{
				Session["DataGridSelection"] = null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].booksliterature_class_top");
				return;
			}

			// The array is sized by SelectedItemCount and filled in selection order; with rows 2
			// and 5 selected, slot 0 comes from row 2 and the loop's single
			// GetNextSelectedItemIndex call gives row 5. Cells[0] is the grid's only bound column,
			// the category name.
			string[] arr_strSelection = new string[DataGridPro1.SelectedItemCount];

			//获得第一个被选择的行的值
			arr_strSelection[0] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iMaxSelected].Cells[0]);
				
			//获得列表中的被选择的其他行
			for (int i = 1; i <= arr_strSelection.GetUpperBound(0); i++)
			{
				int iSelected = DataGridPro1.GetNextSelectedItemIndex();
				arr_strSelection[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelected].Cells[0]);
			}				

			Session.Add("DataGridSelection",arr_strSelection);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].booksliterature_class_top");

		}

		//双击列表中的项，使它的数据显示在相应的栏目中
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
		{
			string BookClassID;
			int iMaxSelected = DataGridPro1.GetFirstSelectedItemIndex();
			BookClassID = DataGridPro1.theDataGrid.Items[iMaxSelected].Cells[0].Text;
			// An empty bound cell renders as &nbsp;, so stripping it leaves an empty string rather
			// than markup.
			BookClassID=BookClassID.Replace("&nbsp;","");
			Session.Add("BookClassID",BookClassID);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");//保证父窗口回刷
			JSUtil.CloseWindow(this);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Handlers are attached on every request, postbacks included, because delegate
			// subscriptions are not kept between requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			//第一次初始化此页面，全部记录显示在DataGrid上...............................................
			//数据可能的被修改情况如下：
			//（1）它本身执行了搜索功能，这时要显示它自己查询后的结果
			//（2）它打开了别的页面作修改，回刷给它的时候，要显示刚才修改后的结果
	
			if(this.Page.IsPostBack == false)
			{
				ShowAll();
				Session["DataGridSelection"] = null;
			}

			// Each handled command is set back to null so later postbacks don't repeat it; values
			// other than the three cases stay in the session.
			if(Session["Event"]!=null)
			{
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
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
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
			this.Init += new System.EventHandler(this.booksliterature_class_main_Init);

		}
		#endregion

		/// <summary>
		/// This runs during Init, before Page_Load calls DataBind, so the column exists when
		/// binding happens. The DataField "图书类别" must match the AS alias used in every query above.
		/// </summary>
		private void booksliterature_class_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.szColumnsWidth="200";
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			//设定表格显示的字段名称
			string[] arr_strShowFields= {"图书类别"};

			for (int i=0;i<=arr_strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn column1=new BoundColumn();
				column1.HeaderText = arr_strShowFields[i];
				column1.DataField =  arr_strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add( column1 );
			}
		}

	}
}
