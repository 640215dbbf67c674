/*
 * Lists supplier records in a single-select grid inside a frameset and passes the chosen supplier
 * back through session state. Init builds three bound columns from the strs field names, and the
 * same names form the SELECT list of every query. Page_Load checks the login and hooks the grid
 * events. It loads all rows on the first request, then runs the one-shot action named in
 * Session["Event"] (set by the top frame or a dialog) and clears it. Selecting a row stores
 * "number.name" in Session["Selection"] and resubmits the top frame; double-clicking stores it in
 * Session["thingNumber"] and closes the window with a return value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; //加入引用


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// provider_choose_main 的摘要说明。
	/// </summary>
	public class provider_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// One connection shared by all three query methods; each opens it, reads, binds and closes
		/// it within the same call.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Filled in the Init handler, which runs before Page_Load, so the query methods can rely
		/// on it on every request.
		/// </summary>
		protected String[] strs;

		#region 页面加载

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request after the redirect, so nothing below runs for a
				// user without a session uid.
				Response.Redirect( Request.ApplicationPath + "/PleaseLogin.aspx" );
				Response.End();
				return;
			}
			// Handlers are attached on every request because each request builds a new page
			// instance.
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick +=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			// On the first request the grid shows all rows; a pending event below may rebind it
			// again in the same request.
			if(!this.Page.IsPostBack)
				ShowAll();
			// Each handled event is reset to null so a later postback does not repeat it; an
			// unrecognised value is left in session untouched.
			if(Session["Event"]!=null)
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
					case "Filter":
						ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
		}

		/// <summary>
		/// 当绑定DataGrid中每一条记录时发生
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">包含绑定数据信息的DataGrid单击事件参数</param>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// The state column holds a code from 1 to 4 that indexes this array, e.g. "3" gives
			// index 2, the third label.
			String[] Type = {"正常","保留","试用","停用"};
			TableCell state = ((TableRow)e.Item).Cells[2] ;
			try
			{
				// Text that is not a number in range, such as the header cell text, makes the
				// conversion or indexing throw, and the empty catch leaves the cell as it was.
				state.Text = Type[Convert.ToInt16(state.Text)-1];
			}
			catch{}
		}
#endregion
		#region 显示检索结果
		private void ShowSearchResult()
		{
			SqlCommand sqlCommandSearch = new SqlCommand();
			sqlCommandSearch.Connection = sqlConnection1;
			sqlCommandSearch.CommandText = "SELECT "+ strs[0];
			int i;
			SqlDataReader dataReader;
			// Appends the remaining field names, giving "SELECT a,b,c" for the three fields.
			for(i=1; i<=strs.GetUpperBound(0);i++)	sqlCommandSearch.CommandText =sqlCommandSearch.CommandText + ","+ strs[i];
			sqlCommandSearch.CommandText = sqlCommandSearch.CommandText + "  from 基础信息_供应商档案 where " + strs[0] + " like @EventArg";
			for(i = 1; i <= strs.GetUpperBound(0); i++)
			{
				// Every column is tested against the same single parameter, e.g. "where a like
				// @EventArg or b like @EventArg or c like @EventArg".
				sqlCommandSearch.CommandText = sqlCommandSearch.CommandText+ "  or "+ strs[i] +" like @EventArg";
			}
			// Wrapping in % makes it a substring match, e.g. "abc" becomes "%abc%";
			// Session["EventArg"] must be set or ToString throws.
			sqlCommandSearch.Parameters.Add("@EventArg", SqlDbType.NVarChar).Value = "%" + Session["EventArg"].ToString() + "%";
			sqlConnection1.Open();
			dataReader = sqlCommandSearch.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

#endregion

#region 显示筛选结果
		private void ShowFilterResult()
		{
			SqlCommand sqlCommandFilter = new SqlCommand();
			sqlCommandFilter.Connection = sqlConnection1;
			sqlCommandFilter.CommandText = "SELECT "+ strs[0];
			for(int i = 1; i <= strs.GetUpperBound(0); i++)
				sqlCommandFilter.CommandText =sqlCommandFilter.CommandText + ","+ strs[i];
			// The session string is appended as the whole WHERE condition; it is the clause
			// produced by the filter dialog.
			sqlCommandFilter.CommandText = sqlCommandFilter.CommandText + "  from 基础信息_供应商档案 where " + Session["EventArg"].ToString();
			sqlConnection1.Open();
			SqlDataReader dataReader;
			dataReader = sqlCommandFilter.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

#endregion

#region 显示全部记录
		private void ShowAll()
		{
			SqlCommand sqlCommandAll = new SqlCommand();
			sqlCommandAll.Connection = sqlConnection1;
			sqlCommandAll.CommandText = "SELECT "+ strs[0];
			for(int i = 1; i <= strs.GetUpperBound(0); i++)
				sqlCommandAll.CommandText =sqlCommandAll.CommandText + ","+ strs[i];
			// No WHERE clause, so every supplier row is returned.
			sqlCommandAll.CommandText += "  from 基础信息_供应商档案  " ;
			sqlConnection1.Open();
			SqlDataReader dataReader;
			dataReader = sqlCommandAll.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}

#endregion

#region 生成记录列表
		/// <summary>
		/// 将结果填充至DataGrid或ListBox中
		/// </summary>
		/// <param name="dataReader"></param>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dataReader)
		{
			// The reader is bound directly, so binding must finish before the caller closes the
			// reader and connection.
			DataGridPro1.DataSource = dataReader;
	 		DataGridPro1.DataBind();	   
		}
#endregion

	#region 当改变选择时激发的动作
		//当改变选择时激发的动作
		//参数：
		//  theDataGrid: 激发事件的DataGrid对象
		//  arr_bSelection: 反映选择与否的数组
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string thingNumber;

			// GetFirstSelectedItemIndex returns -1 when no row is selected.
			int SelectedIndex =DataGridPro1.GetFirstSelectedItemIndex();//获取选择行索引
			if(SelectedIndex==-1) //表示当前没有选择记录行索引
			{
				Session["Selection"]=null;
				// Resubmitting the top frame lets its Page_Load see the cleared selection and
				// disable Confirm.
				JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].provider_choose_top");
				return; 
			} 
			// Joins the number and name cells with a dot, e.g. "S01" and "Acme" give "S01.Acme";
			// the Replace drops the &nbsp; that an empty cell renders as.
			thingNumber=((TableRow)DataGridPro1.theDataGrid.Items[SelectedIndex]).Cells[0].Text+"."+((TableRow)DataGridPro1.theDataGrid.Items[SelectedIndex]).Cells[1].Text;
			thingNumber=thingNumber.Replace("&nbsp;","");//clear the Space String
			Session.Add("Selection",thingNumber);
			JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].provider_choose_top");
			
		}
#endregion

	#region 双击记录确认选择
		//双击事件
		//参数:
		//  theDataGrid: 激发事件的DataGrid对象
		//  iMouseDblClickedRowIndex: 鼠标发生双击事件的行索引
		//  iMouseDblClickedColumnIndex: 鼠标发生双击事件的列索引
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string thingNumber;

			int SelectedIndex =DataGridPro1.GetFirstSelectedItemIndex();//获取选择行索引
			// Uses the first selected row rather than the clicked-row index passed in, so a row
			// must already be selected.
			thingNumber=((TableRow)DataGridPro1.theDataGrid.Items[SelectedIndex]).Cells[0].Text+"."+((TableRow)DataGridPro1.theDataGrid.Items[SelectedIndex]).Cells[1].Text;
			thingNumber=thingNumber.Replace("&nbsp;","");//clear the Space String
			Session.Add("thingNumber",thingNumber);
			 // 该行为是关键						
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\""); //设置返回值，并提交
			// The opener reads the return value set just before, then reads
			// Session["thingNumber"].
			JSUtil.CloseWindow(this); //关闭本窗口，由于已经设置了返回值，该窗口会将返回值返回给父窗口
			 
		}
		#endregion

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
			this.Init += new System.EventHandler(this.provider_choose_main_Init);
		}
		#endregion

		private void provider_choose_main_Init(object sender, System.EventArgs e)
		{
			// Runs on every request, including postbacks, so the columns exist before the grid is
			// rebound; the width string holds one entry per column.
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.szColumnsWidth="60,180,40";
			if(!this.Page.IsPostBack)
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			strs= new String[]{"供应商编号","供应商名称","状态"};
			for (int i =0 ;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn column= new BoundColumn(); 
				column.HeaderText=strs[i];
				column.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
