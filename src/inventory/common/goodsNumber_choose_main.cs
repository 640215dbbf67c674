/*
 * Shows the material master records in a grid in the picker's main frame and reports the chosen
 * code to the top toolbar frame or back to the opener. Init builds the four-column list in strs
 * and the matching grid columns before Load runs, because every query and cell index relies on
 * that order. Load combines a condition from Session strWhere with a category clause taken from
 * the tree's MenuID and keeps both in ViewState across postbacks. It then runs whichever Search,
 * Filter, ShowAll or OpenFilter request the top frame left in Session["Event"]. Each query opens
 * the shared connection, binds a data reader and closes it.
 */
namespace brametra.inventory.common 
{
	using System;
	using System.Configuration;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using brametra.CustomControl;

	/// <underThread>
	///	代码隐藏类:goodsNumber_choose_main
	///	功能单元:物料管理 >> 物料编码管理 >> 项目中其它地方选择物料编码时的主画面数据网格
	///	最近更新时间：2005年2月16日
	/// </underThread>  
	public class goodsNumber_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// HiddenWhere holds the base condition and HiddenGroup the category clause; the queries
		/// always use them joined in that order.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenWhere;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenGroup;

		//定义数据网格框中显示的项
		protected string[] strs;

		//准备数据库连接
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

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
			this.Init += new System.EventHandler(this.goodsNumber_choose_main_Init);

		}
		#endregion


		/// <summary>
		///	函数功能:	Page中的控件加载事件
		/// 函数名称:	Page_Load
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="sender">单击按钮事件关联的控件</param>
		/// <param name="e">System.EventArgs类型的实例</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断是否登录。
			//如果没有登录，则转到登录页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			// The grid event handlers are attached on every request, so they also fire on
			// postbacks.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			//回发时查询条件从服务器端保存的值恢复，不使用提交上来的隐藏字段内容。
			if(Page.IsPostBack)
			{
				HiddenWhere.Value = Convert.ToString(ViewState["HiddenWhere"]);
				HiddenGroup.Value = Convert.ToString(ViewState["HiddenGroup"]);
			}

			if(!Page.IsPostBack)
			{
				//读取Session variables来设置查询条件。
				//有可能Session["strWhere"]为空（物料档案主画面也用了这个dialog）。
				if(Session["strWhere"] != null)
				{
					HiddenWhere.Value = Session["strWhere"].ToString();
				}
				else
				{
					HiddenWhere.Value = "";
				}

				// "1=3" matches no row, so the first view shows an empty grid until a category or
				// a search is chosen.
				this.ShowAll("1=3");
			}

			//增加这里的检查后，从物料编码左侧的树型菜单和从物料编码主画面点击树型菜单，都能返回数据网格。
			if (Request.QueryString["MenuID"] != null)
			{
				if (HiddenWhere.Value != "")
				{
					// The "and" joiner is added only when a base condition exists, so HiddenWhere
					// + HiddenGroup stays valid. With HiddenWhere "购制='P'" and MenuID "01" it
					// reads "购制='P' and 物料分类='01'"; with no base condition it is just "
					// 物料分类='01'". Quotes are doubled for the SQL literal.
					HiddenGroup.Value = " and   物料分类='" + Request.QueryString["MenuID"].Replace("'", "''") + "'";
				}
				else
				{
					HiddenGroup.Value = " 物料分类='" + Request.QueryString["MenuID"].Replace("'", "''") + "'";
				}

				if (Request.QueryString["MenuID"].ToString() == "")
				{
					// An empty MenuID shows nothing instead of querying 物料分类=''.
					this.ShowAll("1=3");	
				}
				else
				{
					this.ShowAll(HiddenWhere.Value + HiddenGroup.Value);
				}

				// Resets the main form's action to the bare URL, so later submits from the toolbar
				// do not repeat this MenuID step.
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].goodsNumber_choose_main.action=\"goodsNumber_choose_main.aspx\"");
			}
			
			// Saved at the end of every load, so the next postback restores exactly these
			// conditions.
			ViewState["HiddenWhere"] = HiddenWhere.Value;
			ViewState["HiddenGroup"] = HiddenGroup.Value;

			//检测是否触发了菜单事件
			if(Session["Event"] != null)
			{
			    switch(Session["Event"].ToString())
				{
					//调用时传递的参数是""，它表示显示所有记录。
					case "ShowAll":
						// Each case clears the event, so a later reload of this frame does not
						// replay it.
						Session["Event"] = null;

						this.ShowAll(HiddenWhere.Value + HiddenGroup.Value);
						break;
						//调用时传递的参数是用户输入的搜索内容。
					case "Search":
						this.ShowSearchResult(HiddenWhere.Value + HiddenGroup.Value);
						Session["Event"] = null;
						break;
						//调用时传递的参数是""，表示根据新的筛选条件。
					case "Filter":
						this.ShowFilterResult(HiddenWhere.Value + HiddenGroup.Value);
						Session["Event"] = null;
						break;
						//从上面的按钮 “筛选” 发送事件，
						//在这里保存新的筛选条件Session.add("strWhere",strWhere);
					case "OpenFilter":
						Session["Event"] = null;
						// Hands the combined condition to the filter dialog through Session, then
						// opens the dialog with the top toolbar's form as the last argument.
						Session.Add("strWhere",HiddenWhere.Value + HiddenGroup.Value);
						JSUtil.OpenDialog(this, "goodsNumber_choose_filter_dialog.aspx", 385, 320, "parent.frames[\"frame_top\"].goodsNumber_choose_top");
						break;
				}
			}
		}

		/// <summary>
		///	函数功能:	显示搜索结果
		/// 函数名称:	ShowSearchResult
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="strWhere">条件语句</param>
		private void ShowSearchResult(string strWhere)
		{
			// Produces "SELECT 物料编号,物料名称,物料规格,购制 from 物料档案_基本档案 where (… like '%text%' or … or
			// 购制='code') and (strWhere)", with the text taken from Session["EventArg"].
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "SELECT "+  strs[0] ;
			
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+strs[i];
			}

			//此搜索是用 "物料编号" , "物料名称" , "物料规格" 三个字段中的某一个来进行模糊搜索的。
			myCommand.CommandText = myCommand.CommandText + "  from  物料档案_基本档案  where  ("+
				strs[0] + "  like '%" + Session["EventArg"].ToString().Replace("'", "''") + "%'";
			// The strict < stops before the last column, so only the first three columns get LIKE;
			// 购制 is matched exactly below.
			for (int i = 1; i < strs.GetUpperBound(0); i ++)
			{
				myCommand.CommandText = myCommand.CommandText + " or " + strs[i] + " like '%" + 
					Session["EventArg"].ToString().Replace("'", "''") + "%'";
			}
			// The displayed words are mapped back to the stored letters, so searching 采购 matches
			// 购制='P'; this is the inverse of DataGridPro1_ItemDataBound.
			myCommand.CommandText = myCommand.CommandText + " or " + strs[3] + "='" + 
				Session["EventArg"].ToString().Replace("采购", "P").Replace("自制", "M").Replace("外协", "W").Replace("成品", "C").Replace("'", "''") + "')";

			if(strWhere != "")
			{
				myCommand.CommandText = myCommand.CommandText + " and   ( " + strWhere + ")";
			}

			// The reader must stay open while DataBind reads it, so the connection is closed only
			// after the grid is bound.
			this.sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		///	函数功能:	显示筛选结果（根据传入的条件语句查询）
		/// 函数名称:	ShowFilterResult
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="strWhere">条件语句</param>
		private void ShowFilterResult(string strWhere)
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			myCommand.CommandText="SELECT "+  strs[0] ;
			
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+strs[i];
			}

			// Session["EventArg"] is inserted as a ready-made condition; the closing parenthesis
			// added below ends either "(arg)" or "(arg) and (strWhere)".
			myCommand.CommandText = myCommand.CommandText+ "  from  物料档案_基本档案 where (" 
				+ Session["EventArg"].ToString() ;
			if (strWhere != "")
			{
				myCommand.CommandText = myCommand.CommandText + ") and   (" + strWhere ;	
			}
			myCommand.CommandText += ")";

			this.sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		///	函数功能:	显示所有记录
		/// 函数名称:	ShowAll
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="strWhere">条件语句</param>
		private void ShowAll(string strWhere)
		{
			SqlCommand myCommand = new SqlCommand();
			myCommand.Connection = this.sqlConnection1;
			myCommand.CommandText = "SELECT "+  strs[0] ;
			
			for(int i = 1; i <= strs.GetUpperBound(0); i ++)
			{
				myCommand.CommandText = myCommand.CommandText + "," + strs[i];
			}
			myCommand.CommandText = myCommand.CommandText + "  from  物料档案_基本档案";

			// An empty strWhere leaves out the where clause and lists every record.
			if (strWhere != "")
			{
				myCommand.CommandText = myCommand.CommandText + "  where   " + strWhere;	
			}

			this.sqlConnection1.Open();
			SqlDataReader dataReader = myCommand.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		///	函数功能:	展示数据网格
		/// 函数名称:	ShowDataGrid
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="dataReader">dataReader对象</param>
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			this.DataGridPro1.DataSource = dataReader;
			// Binding reads the reader to its end and raises ItemDataBound for each item.
			this.DataGridPro1.DataBind();
		}

		/// <summary>
		///	函数功能:	单击数据网格事件的限定
		/// 函数名称:	DataGridPro1_OnSelectionChanged
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="theDataGrid">当前的数据网格</param>
		/// <param name="arr_bSelection">关联数组</param>
		/// <param name="iMouseClickedRowIndex">单击索引</param>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, 
			bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int r; 
			string strSelectionNumber; 

			r=this.DataGridPro1.GetFirstSelectedItemIndex();

			// When no row is selected, the {*null*} marker tells the top frame to clear its
			// selection and disable 确定.
			if (r == -1 )
			{
				JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].goodsNumber_choose_top.action=\"goodsNumber_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].goodsNumber_choose_top.submit()");
				return;
			}

			// Cell 0 is 物料编号 because the columns follow the strs order. The code is URL-encoded
			// for the query string and submitted to the top frame.
			strSelectionNumber=this.DataGridPro1.theDataGrid.Items[r].Cells[0].Text;
			JSUtil.ExecuteBlock(this, "parent.frames[\"frame_top\"].goodsNumber_choose_top.action=\"goodsNumber_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(strSelectionNumber) + "\";\n parent.frames[\"frame_top\"].goodsNumber_choose_top.submit()");
		}

		/// <summary>
		///	函数功能:	双击数据网格事件的限定
		/// 函数名称:	DataGridPro1_OnDblClick
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="theDataGrid">当前数据网格</param>
		/// <param name="iMouseDblClickedRowIndex">双击行索引</param>
		/// <param name="iMouseDblClickedColumnIndex">双击列索引</param>
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, 
			int iMouseDblClickedColumnIndex)
		{
			int r; 
			string strSelectionNumber;

			r = this.DataGridPro1.GetFirstSelectedItemIndex();
			// Takes the code from the first selected row, which is the only one since
			// multi-selection is off.
			strSelectionNumber = this.DataGridPro1.theDataGrid.Items[r].Cells[0].Text;
			// Same hand-back as the toolbar's 确定 button: the code goes into
			// Session["thingNumber"], and returnValue "SubmitForm" is set before the window
			// closes.
			Session.Add("thingNumber", strSelectionNumber);
			JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}
		
		/// <summary>
		///	函数功能:	数据网格中的项绑定
		/// 函数名称:	DataGridPro1_ItemDataBound
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="sender">单击按钮事件关联的控件</param>
		/// <param name="e">System.EventArgs类型的实例</param>
		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 3 is 购制, and its stored letters are shown as words. The header cell holds "购制",
			// which matches none of the letters, so it stays unchanged.
			TableCell cell = e.Item.Cells[3];
			
			if(cell.Text.Trim() == "P")
			{
				cell.Text = "采购";
			}
			if(cell.Text.Trim() == "M")
			{
				cell.Text = "自制";
			}
			if(cell.Text.Trim() == "W")
			{
				cell.Text = "外协";
			}
			if(cell.Text.Trim() == "C")
			{
				cell.Text = "成品";
			}
		}

		/// <summary>
		///	函数功能:	初始化此对象
		/// 函数名称:	goodsNumber_choose_main_Init
		/// 创建时间:	2005年2月16日
		/// </summary>
		/// <param name="sender">单击按钮事件关联的控件</param>
		/// <param name="e">System.EventArgs类型的实例</param>
		private void goodsNumber_choose_main_Init(object sender, System.EventArgs e)
		{
			// Runs during base.OnInit, before Page_Load, so strs and the columns exist before any
			// query. The columns are added again on every request.
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			this.DataGridPro1.bAllowMultiSelection = false;
			// The widths follow the column order that strs sets below.
			this.DataGridPro1.szColumnsWidth = "100,120,60,60";

			if(!Page.IsPostBack)
			{
				this.DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			//增加数据网格的的列
			strs=new string[4];
			strs[0]="物料编号";
			strs[1]="物料名称";
			strs[2]="物料规格";
			strs[3]="购制";
			
			for(int i = 0; i <= strs.GetUpperBound(0); i ++ )
			{
				BoundColumn col = new BoundColumn();
				col.HeaderText = strs[i];
				col.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}
	}
}
