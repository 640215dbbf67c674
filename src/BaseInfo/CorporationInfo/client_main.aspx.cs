/*
 * Lists records from the table 基础信息_客户档案 in a custom grid and rebuilds the list on each postback
 * from flags kept in session state. client_main_Init runs first: on a first visit it fills
 * Session["ShowFields"] and Session["KeyField"], then adds one bound column per shown field.
 * Page_Load checks the login, picks a category from the query string or session, and on postback
 * dispatches on Session["Event"] to reload, search, filter, print, export or open a lock dialog.
 * Every query path fills a DataSet and passes the table to GetDataView, which hides rows locked
 * for this user before ShowDataGrid binds it. Selection changes are copied into
 * Session["DataGridSelection"] and the top frame form is resubmitted.
 */
namespace brametra.BaseInfo.CorporationInfo
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Summary description for client_main.
	/// </summary>
	public class client_main : System.Web.UI.Page
	{
		/// <summary>
		/// Its connection string is set in client_main_Init. The query methods let
		/// SqlDataAdapter.Fill open and close it, while changArrayValue opens and closes it
		/// explicitly.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1;//数据库连接
		protected brametra.CustomControl.DataGridPro DataGridPro1;//用户自定义DataGrid
		/// <summary>
		/// Loaded in client_main_Init for the user and menu number. GetDataView reads the 数据锁定 flag
		/// from the first row of its 基础信息_岗位菜单 table to decide whether row locks apply.
		/// </summary>
		protected System.Data.DataSet dsPositionMenu;//相应菜单的岗位配置
		/// <summary>
		/// Set to 16 in client_main_Init, before Page_Load passes it to ResetDataGridColumnWidth.
		/// </summary>
		protected int nCurMenuNO;
		protected string sUserID;

		/// <summary>
		/// When it holds "ShowAll" on a postback, the current category is reloaded and the value is
		/// cleared so the reload runs once.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		#region Assist Members
		/// <summary>
		/// Rebuilt by GetDataView on every query. Lock and the ItemDataBound handler index it by
		/// grid item position, so it must match the rows last bound or filled.
		/// </summary>
		protected System.Data.DataView theDataView;//数据视图：用于实现如客户编号、供应商编号、产品编号等的数据锁定，以及检测数据是否带有锁定标志
		protected brametra.ZenberiaDataBase db = new brametra.ZenberiaDataBase();//提供对本菜单数据锁定支持的数据库封装
		#endregion

		#region 页面初始化加载的情形
		//1.Session["MenuID"]不空且q不空：SelectMenu
		//2.Session["MenuID"]不空且q空：
			//①首次加载（新建Session["MenuID"]）：显示全部数据，Session["MenuID"]=""
			//②PostBack（保留Session["MenuID"]）：
				//A.根据SessionEvent检查，显示数据
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断会话是否已终止,无权豁免
			#region 验证信息
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// With no user ID in session, the request is sent to the login page and the rest
				// of the page logic does not run.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}
			#endregion
			//数据选择改变服务器事件
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// On the first request the column widths are set and the category is taken from the
			// query string. Later requests act on Hidden1 and Session["Event"].
			if(!Page.IsPostBack)
			{
				//设置框架适应内容大小
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,nCurMenuNO);
				#region InitSession
				// Clears any category left over from an earlier visit before the query string is
				// read.
				Session.Add("MenuID","");
				#endregion

				//验证信息
				if(Request.QueryString["MenuID"]==null || Request.QueryString["MenuID"]=="")
				{
					//Request不含MenuID为来自SetUp或Search
					Session.Add("MenuID","''");//必须这样做，否则ddlClient_SelectedIndexChanged时得不到MenuID
					// An empty ID lists all rows. ShowMenu, ShowSearchResult and ShowFilterResult
					// also treat the stored "''" as no category.
					ShowMenu("");
				}
				else
				{
					string sMenuID = Request["MenuID"];//MenuID为SelectMenu过来的值
					Session.Add("MenuID",sMenuID);
					//显示数据
					#region PostBack
					//客户端事件
					Session.Add("Event","SelectMenu");//必须赋值，show_data中判断条件
					//提交表单
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].client_top");//必须提交，否则show_data中无法判断条件
					#endregion
					// Lists only the rows whose 分类编号 equals the requested ID.
					ShowMenu(sMenuID);
				}
			}
			else
			{
				#region PostBack
				// This check runs before the Event switch, so a single postback can bind the grid
				// twice.
				if(Hidden1.Value=="ShowAll" && Session["MenuID"]!=null)
				{
					ShowMenu(Session["MenuID"].ToString());
					Hidden1.Value="";
				}
				#endregion
				//注意顺序
				#region PostBack
				if(Session["Event"]!=null && Session["MenuID"]!=null)
				{
					// Each handled case resets Session["Event"] to null so the action is not
					// repeated on the next postback. Any other value is left in place.
					switch (Session["Event"].ToString())
					{
						case "ShowAll":
							ShowMenu(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Search":
							ShowSearchResult(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Filter":
							ShowFilterResult(Session["MenuID"].ToString());
							Session["Event"]=null;
							break;
						case "Print":
							Session["Event"]=null;
							Print(DataGridPro1.theDataGrid);
							break;
						case "Output":
							Output();
							Session["Event"]=null;
							break;
						// Fills theDataView without binding the grid, so that Lock can map
						// selected grid positions to 自动编号 values.
						case "Lock":
							#region 锁定记录
							//没有一条记录也能执行Lock
							string sMenuID = (string)Session["MenuID"];
							//显示数据
							SqlDataAdapter MyDataAdapter = new SqlDataAdapter();
							DataSet MyDataSet = new DataSet();
							SqlCommand MyCommand = new SqlCommand();
							MyCommand.Connection=this.sqlConnection1;
							MyDataAdapter.SelectCommand=MyCommand;
							// Without ShowFields, an alert is shown and Page_Load returns, leaving
							// Session["Event"] set.
							if(Session["ShowFields"]==null)
							{
								JSUtil.Alert(this,"显示字段为空！");
								return;
							}
							string[] stArray=(string[])Session["ShowFields"];
							// In the array built by client_main_Init, index 0 is the 自动编号 key and
							// index 1 is the computed lock column, so the field loop starts at 2.
							MyCommand.CommandText="select "+stArray[0];

							#region 创建SQL查询语句字符串
							for (int n=2; n<stArray.GetUpperBound(0); n++)
								MyCommand.CommandText +="," + stArray[n];
							if (sMenuID==""|| sMenuID=="''")
								MyCommand.CommandText=MyCommand.CommandText + "  from  基础信息_客户档案  ";
							else
							{
								// The category is bound as a parameter. Session["OrderField"] is
								// appended as raw text.
								MyCommand.CommandText=MyCommand.CommandText + "  from  基础信息_客户档案  where 分类编号=@MenuID";
								MyCommand.Parameters.Add(new SqlParameter("@MenuID",sMenuID));
							}
							if (Session["OrderField"]!=null)
								MyCommand.CommandText=MyCommand.CommandText + " order by " + Session["OrderField"].ToString();
							#endregion

							MyDataAdapter.Fill(MyDataSet,"基础信息_客户档案");
							GetDataView(MyDataSet.Tables["基础信息_客户档案"]);//mydataview中有字段号建立的对应数据库的更新信息
							Lock();
							//客户端事件
							Session["Event"]=null;
							#endregion
							break;
						default:
							break;
					}
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Walks the selected grid rows with GetFirstSelectedItemIndex and GetNextSelectedItemIndex
		/// until -1 is returned. It collects their 自动编号 values, joins them with commas inside
		/// quotes, and registers a startup script calling ShowLockDialog. For example, selected ids
		/// g1 and g2 produce ShowLockDialog("g1,g2").
		/// </summary>
		public void Lock()
		{
			#region Lock
			string sScript;
			string[] stArrSelectIndex = new string[DataGridPro1.SelectedItemCount];
			int n=0;
			int k=DataGridPro1.GetFirstSelectedItemIndex();
			while(k!=-1)
			{
				// A selected grid position is used directly as a row position in theDataView.
				stArrSelectIndex[n++]=this.theDataView[k]["自动编号"].ToString();
				k = DataGridPro1.GetNextSelectedItemIndex();
			}
			string sSelectIndex = String.Join(",",stArrSelectIndex);
			sSelectIndex = "\"" + sSelectIndex + "\"";
			sScript = "<script language=javascript>";
			sScript =sScript + "var sRet=ShowLockDialog("+sSelectIndex+");";
			sScript += "</script>";
			RegisterStartupScript("Lock",sScript);
			#endregion
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must come before base.OnInit, because base.OnInit raises Init, and
		/// client_main_Init is only attached and the connection only created inside
		/// InitializeComponent.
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.client_main_Init);

		}
		#endregion

		#region 显示
		//对某相关数据显示
		private void ShowDataGrid()
		{
			#region ShowDataGrid
			// Binds whatever view GetDataView last built, with its row filter applied.
			DataGridPro1.DataSource=this.theDataView;
			this.DataGridPro1.DataBind();
			#endregion
		}
		//对菜单'客户档案'显示
		private void ShowMenu(string MenuID)
		{
			#region ShowMenu
			// Builds the query from Session["ShowFields"]. For example, fields [自动编号, lock, 客户编号,
			// 客户名称] with MenuID "A1" give "select 自动编号,客户编号,客户名称  from  基础信息_客户档案  where
			// 分类编号=@MenuID".
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter();
			DataSet MyDataSet = new DataSet();
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection=this.sqlConnection1;
			MyDataAdapter.SelectCommand=MyCommand;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] stArray=(string[])Session["ShowFields"];
			MyCommand.CommandText="select "+stArray[0];

			#region 创建SQL查询语句字符串
			// Index 1 (lock) is skipped because GetDataView adds that column after the fill.
			for (int n=2; n<=stArray.GetUpperBound(0); n++)
				MyCommand.CommandText +="," + stArray[n];
			if (MenuID==""|| MenuID=="''")
				MyCommand.CommandText += "  from  基础信息_客户档案 ";
			else
			{
				MyCommand.CommandText=MyCommand.CommandText + "  from  基础信息_客户档案  where 分类编号=@MenuID";
				MyCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			}
			if (Session["OrderField"]!=null)
				MyCommand.CommandText=MyCommand.CommandText + " order by " + Session["OrderField"].ToString();
			#endregion

			MyDataAdapter.Fill(MyDataSet,"基础信息_客户档案");
			GetDataView(MyDataSet.Tables["基础信息_客户档案"]);
			ShowDataGrid();
			#endregion
		}
		#endregion
		
		#region 查询与筛选
		/// <summary>
		/// Compares entries in order and returns the position of the first one equal to sr within
		/// the loop range, or -1 if none matches.
		/// </summary>
		private int SearchIndex(string[] srArray,string sr)
		{
			for(int n = 0;n<srArray.GetUpperBound(0) ;n++)
			{
				if(srArray[n] == sr)
				{
					return n;
				}
			}
			return -1;//不存在的情况
		}
		/// <summary>
		/// Reads the column schema with a zero-row query. For each column whose name is found in
		/// stArray and whose type is money or smalldatetime, the entry is replaced with a varchar
		/// conversion, so ShowSearchResult can use it in a LIKE condition. The reader and the
		/// connection are closed before returning.
		/// </summary>
		private void changArrayValue(ref string[] stArray,string szTableName)
		{
			SqlCommand MyCommand = new SqlCommand();
			MyCommand.Connection = this.sqlConnection1;
			MyCommand.CommandText = string.Format("Select Top 0 * From {0}",szTableName);
			MyCommand.Connection.Open();
			SqlDataReader sqlhelp = MyCommand.ExecuteReader();
			for(int i = 0;i<sqlhelp.FieldCount;i++)
			{
				int m = SearchIndex(stArray , sqlhelp.GetName(i));//得到数据名称
				if(m != -1)
				{
					if(sqlhelp.GetDataTypeName(i) == "money" || sqlhelp.GetDataTypeName(i) == "smalldatetime")
					{
						// For a money column named X, the entry becomes
						// convert(varchar(255),[基础信息_客户档案].X).
						stArray[m] ="convert(varchar(255),["+szTableName+"]."+sqlhelp.GetName(i)+")";
					}
				}
			}
			sqlhelp.Close();
			this.sqlConnection1.Close();
		}
		private void ShowSearchResult(string MenuID)
		{
			#region ShowSearchResult
			SqlCommand MyCommand = new SqlCommand();
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter();
			DataSet MyDataSet = new DataSet();
			MyDataAdapter.SelectCommand=MyCommand;
			MyCommand.Connection=this.sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] stArray=(string[])Session["ShowFields"];
			// Works on a copy, so the conversions affect only the WHERE clause. The SELECT list
			// keeps plain column names and the array in session stays unchanged.
			string[] stSource = new string[stArray.GetUpperBound(0)+1] ;
			for(int n = 0 ;n<=stArray.GetUpperBound(0);n++)
			{
				stSource[n] = stArray[n];
			}
			MyCommand.CommandText="select "+stArray[0];
			#region 创建SQL查询语句字符串
			for (int n=2; n<=stArray.GetUpperBound(0); n++)
				MyCommand.CommandText +="," + stArray[n];
			MyCommand.CommandText += " from 基础信息_客户档案 ";
			this.changArrayValue(ref stSource,"基础信息_客户档案");
			if (MenuID==""|| MenuID=="''")
				MyCommand.CommandText +=" where ( "+stSource[0]+" like '%' + @EventArg + '%' ";
			else
			{
				MyCommand.CommandText +=" where  分类编号=@MenuID and ( "+stSource[0]+" like '%' + @EventArg + '%' ";
				MyCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			}
			for (int n=2; n<=stArray.GetUpperBound(0); n++)
				MyCommand.CommandText += "or " +stSource[n]+" like '%' + @EventArg + '%' ";
			MyCommand.CommandText += ")";
			// Session["EventArg"] must be set before a Search event, or ToString throws here.
			MyCommand.Parameters.Add(new SqlParameter("@EventArg",Session["EventArg"].ToString()));
			if (Session["OrderField"]!=null)
				MyCommand.CommandText=MyCommand.CommandText + " order by " + Session["OrderField"].ToString();
			#endregion

			MyDataAdapter.Fill(MyDataSet,"基础信息_客户档案");
			GetDataView(MyDataSet.Tables["基础信息_客户档案"]);
			ShowDataGrid();
			#endregion
		}
		/// <summary>
		/// Session["EventArg"] holds a filter expression that DBUtil.ParameterizeFilter turns into
		/// SQL on the same command. If Fill throws, an alert is shown and the grid is not rebound.
		/// </summary>
		private void ShowFilterResult(string MenuID)
		{
			#region ShowFilterResult
			SqlCommand MyCommand = new SqlCommand();
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter();
			DataSet MyDataSet = new DataSet();
			MyDataAdapter.SelectCommand=MyCommand;
			MyCommand.Connection=this.sqlConnection1;
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] stArray=(string[])Session["ShowFields"];
			MyCommand.CommandText="select "+stArray[0];
			#region 创建SQL查询语句字符串
			for (int n=2; n<=stArray.GetUpperBound(0); n++)
				MyCommand.CommandText +="," + stArray[n];
			MyCommand.CommandText += " from 基础信息_客户档案 ";
			if (MenuID==""|| MenuID=="''")
				MyCommand.CommandText +="where (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),MyCommand) + ")";
			else
			{
				MyCommand.CommandText +="where 分类编号=@MenuID and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),MyCommand) + ")";
				MyCommand.Parameters.Add(new SqlParameter("@MenuID",MenuID));
			}
			if (Session["OrderField"]!=null)
				MyCommand.CommandText=MyCommand.CommandText + " order by " + Session["OrderField"].ToString();
			#endregion
			try
			{
				MyDataAdapter.Fill(MyDataSet,"基础信息_客户档案");
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			GetDataView(MyDataSet.Tables["基础信息_客户档案"]);
			ShowDataGrid();
			#endregion
		}
		#endregion

		#region 记录选择
		//除单击鼠标左键或使用键盘外，还有些功能也会引发SelectedIndexChanged事件，比如使用回车和空格键要发生事件，否则删除记录时
		//删除键旁边的图标无法隐藏
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			// With nothing selected, the stored selection is removed but the top frame is still
			// submitted so it sees the change.
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].client_top");
				return;
			}
			string[] stArray = new string[DataGridPro1.SelectedItemCount];
			int n,k;//在此处不能用For(int...)，必须先声明，否则Next中无法使用

			// The key column is found by the header name in Session["KeyField"], which
			// client_main_Init sets to 客户编号.
			int iKeyFieldIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,this.Session["KeyField"].ToString());

			#region 得到选择项数组
			n=DataGridPro1.GetFirstSelectedItemIndex();
			// Values are taken from the rendered cell text of the key column, not from
			// theDataView.
			stArray[0]=((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[n]).Cells[iKeyFieldIndex].Text;
			for(n=1;n<=stArray.GetUpperBound(0);n++)
			{
				k=DataGridPro1.GetNextSelectedItemIndex();
				stArray[n]=((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[k]).Cells[iKeyFieldIndex].Text;
			}
			#endregion
			
			Session.Add("DataGridSelection",stArray);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].client_top");
		}
		#endregion
		
		#region 页面初始化
		/// <summary>
		/// Runs on every request before Page_Load. It sets the menu number, user and connection,
		/// rebuilds session field settings on a first visit only, and adds one grid column per
		/// shown field. The columns are added here and not in Page_Load, and the ItemDataBound
		/// handler is attached here too.
		/// </summary>
		private void client_main_Init(object sender, System.EventArgs e)
		{
			//菜单动态生成必需
			this.nCurMenuNO=16;
			this.sUserID = (String)Session["uid"];
			this.dsPositionMenu = db.GetPositionMenu(sUserID,nCurMenuNO);//初始化dsPositionMenu时需要章节号
			#region (1)设置DataGrid

			#region (1)-1 设置DataSource
			//数据库连接动态（不同最终用户）
			this.sqlConnection1.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			//数据集
			#endregion

			//(1)-2补充设置
			#region B.补充设置
			//对齐
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			#endregion

			#region C.对第一次跳转到本章节目前进行设置
			// Clears selection, field and order settings left in session by an earlier visit.
			if(!this.Page.IsPostBack)//仅第一次打开菜单
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				// 39 entries: the key 自动编号 at 0, the computed lock column at 1, and 37 table
				// fields at 2 through 38.
				string[] stArray = new String[39];
				stArray[2] ="客户编号";
				stArray[3] ="客户名称";
				stArray[4] ="客户简称";
				stArray[5] ="分类编号";
				stArray[6] ="地区编号";
				stArray[7] ="行业编号";
				stArray[8] ="地址";
				stArray[9] ="邮政编码";
				stArray[10] ="税号";
				stArray[11] ="开户银行";
				stArray[12] ="银行帐号";
				stArray[13] ="法人";
				stArray[14] ="电子信箱";
				stArray[15] ="联系人";
				stArray[16] ="电话";
				stArray[17] ="传真";
				stArray[18] ="呼机";
				stArray[19] ="手机";
				stArray[20] ="业务员";
				stArray[21] ="折扣率";
				stArray[22] ="信用等级";
				stArray[23] ="信用额度";
				stArray[24] ="信用期限";
				stArray[25] ="付款条件";
				stArray[26] ="发货地址";
				stArray[27] ="发运方式";
				stArray[28] ="总公司编号";
				stArray[29] ="发货仓库";
				stArray[30] ="分管部门";
				stArray[31] ="应收余额";
				stArray[32] ="最后交易日期";
				stArray[33] ="最后交易金额";
				stArray[34] ="最后收款日期";
				stArray[35] ="最后收款金额";
				stArray[36] ="发展日期";
				stArray[37] ="停用日期";
				stArray[38] ="使用频度";
				
				stArray[0] ="自动编号";
				stArray[1] ="lock";
				Session.Add("AllFields",stArray);
				// An existing ShowFields array is kept only if it contains 客户编号. Otherwise it is
				// replaced by the full list.
				if(Session["ShowFields"]==null)
				{
					Session.Add("ShowFields",stArray);
				}
				else
				{
					string[] stArryLocal=(string[])Session["ShowFields"];
					int sign = 0;
					for(int n=0;n<=stArryLocal.GetUpperBound(0);n++)
					{
						if(stArryLocal[n] == "客户编号")
							sign = 1;
					}
					if (sign != 1)
						Session.Add("ShowFields",stArray);
				}
				Session.Add("KeyField",stArray[2]);
				Session.Add("NoOrderFields","");
			}
			#endregion
			#endregion

			#region (2)控件显示内容
			//(1)-3向表格添加字段显示项（其中某些字段对应的内容会替换）――注意赋了1行Session["ShowFields"]的值后，不能马上调用ShowMenu相关的代码，因为Session["ShowFields"]没有赋上值
			string[] stArray3 = (String[])Session["ShowFields"];
			// Adds one bound column per shown field except 自动编号, so the key never appears as a
			// grid column but stays in theDataView.
			for (int n=0; n<=stArray3.GetUpperBound(0); n++)
			{
				if(stArray3[n] != "自动编号")
				{
					System.Web.UI.WebControls.BoundColumn bs=new BoundColumn();
					bs.HeaderText=stArray3[n];
					bs.DataField=stArray3[n];
					DataGridPro1.theDataGrid.Columns.Add(bs);
				}
			}
			//(1)-4以外服务器事件绑定只能在此页面Init中进行
			//"选中项的数据绑定"服务器事件设置
			this.DataGridPro1.theDataGrid.ItemDataBound += new DataGridItemEventHandler(this.theDataGridPro_ItemDataBound);
			#endregion
		}
		#endregion

		#region 输出
		/// <summary>
		/// Stores the grid's source table in Session["dtOutputSrc"] and writes a script that opens
		/// Frame.aspx with Output.aspx as its source in a modal dialog.
		/// </summary>
		private void Output()
		{
			System.Data.DataTable theSrcTable = this.DataGridPro1.GenSourceTable();
			theSrcTable.TableName="基础信息_客户档案";
			Session["dtOutputSrc"]=theSrcTable;
			string sScript="<script language=javascript>";
			sScript = sScript + "window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			sScript += "</script>";
			Response.Write(sScript);
		}
		#endregion
		#region 打印
		/// <summary>
		/// Builds a JavaScript expression that joins one col tag per visible column with +. For
		/// visible columns A and B, SetColWidth becomes "&lt;col colKey='A' colWidth='100'
		/// colSelect='block'/&gt;"+"&lt;col colKey='B' colWidth='100' colSelect='block'/&gt;". It
		/// then sets title1 and calls the client Print function.
		/// </summary>
		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string sScript="<script language=javascript>";
			DataGridColumn dgc;
			//括号内的colWidth='100'无用
			string[] Ts1=new string[theDataGrid.Columns.Count];
			int m=0;
			for(int n=0;n<theDataGrid.Columns.Count;n++)
			{
				dgc=theDataGrid.Columns[n];
				if(dgc.Visible)
				{
					Ts1[m]="\"<col colKey='"+dgc.HeaderText+"' colWidth='100' colSelect='block'/>\"";	
					m=m+1;
				}
			}
			// Only the first m slots are joined, so hidden columns leave no empty terms.
			string sExp=String.Join("+",Ts1,0,m);
			sScript=sScript + "SetColWidth="+sExp+";\n";
			sScript +="title1=\"基础信息_客户档案\";\n";
			sScript=sScript + "Print(\"基础信息_客户档案\");";
			sScript += "</script>";
			RegisterStartupScript("_print",sScript);
		}
		#endregion

		#region "某项的数据绑定"事件
		/// <summary>
		/// For item rows only, replaces the text of cell 0 with the key icon when CheckDataLock
		/// reports the row's 自动编号 as locked. Rows that are not locked keep the nokey icon that
		/// GetDataView put in the lock column.
		/// </summary>
		private void theDataGridPro_ItemDataBound(System.Object sender, DataGridItemEventArgs e)
		{
			ListItemType ItemType;
			ItemType=e.Item.ItemType;
			if (ItemType != ListItemType.Header && ItemType != ListItemType.Footer)
			{
				this.db.FillDataPosition();
				// e.Item.ItemIndex is used as a row position in theDataView, so the bound view
				// must be the same one.
				if(this.db.CheckDataLock((System.Guid)theDataView[e.Item.ItemIndex]["自动编号"]))
				{
					e.Item.Cells[0].Text = "<img src='../../images/key.png' alt='对特定岗位可见'>";
				}
			}
		}
		#endregion

		#region 获取数据视图
		/// <summary>
		/// Adds a string column "lock" whose default value is the nokey icon markup, then wraps the
		/// table in a new DataView. If the menu's 数据锁定 flag is set, each row CheckDataLock reports
		/// as locked for sUserID is excluded by RowFilter. For example, locked ids g1 and g2 give
		/// "自动编号 &lt;&gt; 'g1'AND 自动编号 &lt;&gt; 'g2'".
		/// </summary>
		private void GetDataView(DataTable dt)
		{
			#region 创建“自定义字段”
			DataColumn dc = new DataColumn("lock");
			dc.DataType = System.Type.GetType("System.String");
			dc.DefaultValue = "<img src='../../images/nokey.png' alt='对所有岗位可见'>";
			dt.Columns.Add(dc);
			#endregion
			#region 数据行权限
			theDataView = new DataView();
			theDataView.Table = dt;//将所有数据来源列放到dataview中
			string sRowFilter = "";
			// Needs at least one row in the position-menu table, because Rows[0] is read directly.
			if((bool)dsPositionMenu.Tables["基础信息_岗位菜单"].Rows[0]["数据锁定"])
			{
				for(int n=0;n<theDataView.Count;n++)
				{
					//测试是否拥有数据行访问权限
					if(this.db.CheckDataLock((System.Guid)theDataView[n]["自动编号"],this.sUserID))//仅检验是否锁定
					{
						if(sRowFilter != "")
						{
							sRowFilter +="AND 自动编号 <> '"+theDataView[n]["自动编号"].ToString() +"'";
						}
						else
						{
							sRowFilter +="自动编号 <> '"+theDataView[n]["自动编号"].ToString() +"'";
						}
					}
				}
			}
			if(sRowFilter != "")
			{
				theDataView.RowFilter =sRowFilter;
			}
			#endregion

			#region 数据行状态
			// Combines row-state flags for the view. CurrentRows already includes unchanged, added
			// and modified rows.
			theDataView.RowStateFilter = DataViewRowState.Unchanged|DataViewRowState.CurrentRows|DataViewRowState.Added;//只显示被修改、未修改、新加的行
			#endregion
		}
		#endregion
	}
}
