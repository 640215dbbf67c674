/*
 * Shows a left-hand list of distinct document numbers and dates from the completed-process table,
 * filtered by a start,end range passed in the TJ query string. Every load rebinds the list through
 * ShowEditLock_M. Selecting a row sends that row's cells, joined with commas, to the frame_top and
 * frame_main_T frames as strNumber. It also stores every row's document number in
 * Session["DataGridItems"].
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.Production.Complete
{
	public class roleexception_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region Page_Load
		private void Page_Load(object sender, EventArgs e)
		{
			// With strNumber=true the list is rebuilt and the form's action is rewritten to
			// strNumber=null, so later postbacks from this page do not carry the flag again.
			if(Request.QueryString["strNumber"] != null
				&& Request.QueryString["strNumber"]=="true")
			{
				ShowEditLock_M();
				JSUtil.ExecuteBlock(this , "window.document.roleexception_left.action=\"roleexception_left.aspx?strNumber=null\";");
			}
			else if(!Page.IsPostBack)
			{
				{
					ShowEditLock_M();
				}
			}
			else
			{
				{
					ShowEditLock_M();
				}
			}

		}
		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.Init += new System.EventHandler(this.roleexception_left_Init);

		}

		#region 搜索结果
		/// <summary>
		/// 触发搜索事件
		/// </summary>
		private void ShowEditLock_M()
		{
			SqlCommand scommand = new SqlCommand();
			if(Request.QueryString["TJ"] != null)
			{
				// TJ must contain a comma, or index 1 throws. An empty end value filters by the
				// start value only.
				if(Request.QueryString["TJ"].Split(',')[1] =="")
				{
					// DISTINCT collapses the line rows of one document into a single
					// number-and-date row.
					scommand.CommandText  = "  SELECT DISTINCT  生产控制_工序完工.单据编号 ,           生产控制_工序完工.单据日期  " ;
					scommand.CommandText += " FROM    生产控制_工序完工      WHERE  ( 生产控制_工序完工.单据编号 >= @TJStart )   ORDER BY  生产控制_工序完工.单据编号         ASC    ";
					scommand.Parameters.Add(new SqlParameter("@TJStart", Request.QueryString["TJ"].Split(',')[0]));
				}
				else
				{
					scommand.CommandText  = " SELECT DISTINCT  生产控制_工序完工.单据编号 ,           生产控制_工序完工.单据日期  ";
					scommand.CommandText += "   FROM 生产控制_工序完工      WHERE ( 生产控制_工序完工.单据编号 >= @TJStart ) and  ";
					scommand.Parameters.Add(new SqlParameter("@TJStart", Request.QueryString["TJ"].Split(',')[0]));
					// Both bounds are inclusive: TJ=A001,A050 keeps A001, A050 and everything
					// between them.
					scommand.CommandText +=" ( 生产控制_工序完工.单据编号 <= @TJEnd )   ";
					scommand.Parameters.Add(new SqlParameter("@TJEnd", Request.QueryString["TJ"].Split(',')[1]));
				}
			}
			else
			{
				scommand.CommandText  = " SELECT DISTINCT  生产控制_工序完工.单据编号 ,           生产控制_工序完工.单据日期  ";
				// Without TJ the always-false condition returns no rows but still binds the grid
				// with its two columns, so the list starts empty.
				scommand.CommandText += " FROM    生产控制_工序完工      WHERE 1=2   ";
			}
			scommand.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader sdreader = scommand.ExecuteReader();
			ShowDataGrid(sdreader);
			sdreader.Close();
			sqlConnection1.Close();

		}
		#endregion

		#region ShowDataGrid
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		
		#endregion

		#region DataGridPro1_OnSelectionChanged
		/// <summary>
		/// DataGridPro1_OnSelectionChanged
		/// </summary>
		/// <param name="theDataGrid">在DtaGridPro中定义的DataGrid控件实例</param>
		/// <param name="arr_bSelection">GridView中多选框的选择状态</param>
		/// <param name="iMouseClickedRowIndex">鼠标点击在列表中的行索引</param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid , bool[] arr_bSelection , int iMouseClickedRowIndex)
		{
			string str_FirstSelectedItemValue = null;
			int iSelectedRowIndex;
			int iCountRow=0;
			if(this.DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				return;
			}
			// iCountRow is a local set to 0 just above, so this branch is always taken and only
			// the first selected row is used.
			if(iCountRow==0)
			{
				iSelectedRowIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
				iCountRow++;
			}
				
			else
				iSelectedRowIndex = this.DataGridPro1.GetNextSelectedItemIndex();

			if (iSelectedRowIndex >= 0)
			{
				for(int i=0;i<this.DataGridPro1.theDataGrid.Columns.Count;i++)
				{
					// Each cell is followed by a comma, so cells A001 and D give A001,D, with the
					// trailing comma included.
					str_FirstSelectedItemValue = str_FirstSelectedItemValue + ((TableRow)(this.DataGridPro1.theDataGrid.Items[iSelectedRowIndex])).Cells[i].Text.Trim()+",";
				}
				string[] theStringArray=new string[this.DataGridPro1.theDataGrid.Items.Count];
				for(int j=0 ; j < (this.DataGridPro1.theDataGrid.Items.Count) ; ++j)
				{
					// Every row's document number goes into the array, not only the selected ones,
					// each with a trailing comma.
					theStringArray[j] = ((TableRow)(this.DataGridPro1.theDataGrid.Items[j])).Cells[0].Text.Trim()+",";
				}
				Session.Add("DataGridItems" , theStringArray);
				// The value is URL-encoded because it is placed inside a query string in script.
				JSUtil.ExecuteBlock(this, "parent.frames['frame_top'].location='roleexception_top.aspx?strNumber=" + Server.UrlEncode(str_FirstSelectedItemValue) + "'");
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main_T\"].location=\"roleexception_main_T.aspx?strNumber=" + Server.UrlEncode(str_FirstSelectedItemValue) + "\"");
			}
		}
		#endregion
			 
		private void roleexception_left_Init(object sender, System.EventArgs e)
		{
			// The handler is attached during Init on every request, so it is in place before
			// Page_Load runs.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);		//多选框选择状态改变的事件
			string[] theStringArray =  {"单据编号" ,"单据日期"		};
			if(!Page.IsPostBack)
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			// Columns are added on every request, postbacks included. Each DataField equals the
			// query's column name, and the MustFillItem header class is applied to both columns.
			for(int i=0; i < theStringArray.Length ; ++i)
			{
				BoundColumn colTitle = new BoundColumn();
				colTitle.HeaderText = theStringArray[i];
				colTitle.DataField =  theStringArray[i];
				colTitle.HeaderStyle.CssClass ="MustFillItem";
				this.DataGridPro1.theDataGrid.Columns.Add( colTitle );
			}
		}

	}
}
