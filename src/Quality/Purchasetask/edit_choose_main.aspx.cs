/*
 * Shows the inspection master rows in a single-select grid and reports the chosen row back to the
 * other frames. Init defines the five bound columns and publishes the searchable field names in
 * Session["ShowFields"]. On first load Page_Load binds all rows limited by Session["strWhere"]. It
 * then serves any Session["Event"] the toolbar frame or filter dialog left: ShowAll, Search with
 * the term in Session["EventArg"], or Filter with a clause there. A single click posts the first
 * two cells to the top frame through its form action, and a double click stores them in
 * Session["OddNumber"] and closes the dialog.
 */
namespace brametra.Quality.Purchasetask {
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;

	/// <summary>
	///		edit_choose_main 的摘要说明。
	/// </summary>
	public class edit_choose_main : System.Web.UI.Page
	{
		//数据库链接定义 数据集控件定义 数据集定义 数据列定义 数据行定义 数据格控件定义 标签控件定义
		//文本框控件定义 按钮控件定义 复选框控件定义 单选框控件定义 下拉列表控件定义 超链接控件定义
		//图片控件定义 表格控件定义等定义
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		

		/// <summary>
		/// Init sets this on every request, and ShowSearchResult reads it back from Session. Both
		/// versions hold 判定结果 at index 3.
		/// </summary>
		protected string[] strs;
	
		//显示DataGridpro
		private void ShowDataGrid( SqlDataReader dreader)
		{

			// The grid binds straight from the open reader, so callers must keep the connection
			// open until this returns and close the reader afterwards.
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();

		}

		//DataGridPro OnSelectionChange事件 传参数到toptable memo
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
		
			string[] selectNumber= new string[2];//生成临时字符串 用来给父表单传参



			//要获取第一项被选项的红兴值时:

			int iSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
			// With no row selected, the top frame receives the {*null*} marker. Its Page_Load
			// treats that as no selection and disables OK.
			if( iSelectedIndex ==-1)
			{ 

				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].edit_choose_top.action=\"edit_choose_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].edit_choose_top.submit()");
				return;
			}
		
			selectNumber[0] = this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text;
			// Empty cells render as &nbsp;, which is stripped so that a blank cell is sent as an
			// empty string.
			selectNumber[1] = this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1].Text.Replace("&nbsp;","");
			// The two cell values are joined with ';' and URL encoded; for example, A001 and 3
			// give SelectionNumber=A001%3b3. The top frame splits the decoded text on ';' into its
			// Selection array.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].edit_choose_top.action=\"edit_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(selectNumber[0] + ";" + selectNumber[1] ) + "\";\n parent.frames[\"frame_top\"].edit_choose_top.submit()");

		}

		//DataGridpro的OnDblclick事件 记录下双击的信息，单击确认按钮到父窗体传送值
		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string[] strOddNumber = new string[2];//建立临时变量用来在session中传参

			int iSelectedIndex = this.DataGridPro1.GetFirstSelectedItemIndex();
		
			strOddNumber[0] = this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[0].Text;
			strOddNumber[1] = this.DataGridPro1.theDataGrid.Items[iSelectedIndex].Cells[1].Text.Replace("&nbsp;","");

			// The value is the same two-element array shape the top frame's OK button stores from
			// its split selection.
			Session.Add("OddNumber",strOddNumber);//附加到session中

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);//关闭窗口

		}

		//显示表中所有字段 这里搜索值置控一般默认状态下为空
		private void ShowAll(string strWhere)
		{
			// This view lists every row allowed by strWhere with no search term, and unlike the
			// search and filter views it adds no order by.
			SqlCommand cmd = new SqlCommand();//创建并实例化命令、数据行读取对象
			cmd.Connection = sqlConnection1;//为命令指定数据库链接

			//首先判断显示字段是否有差错 如果是空 或者有差错 则应该弹出对话框提示是哪个错并返回
			if(Session["ShowFields"] == null){
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}


			// 判定结果 is aliased as 结果 so that it matches the DataField of the column Init named 结果.
			cmd.CommandText = "SELECT  质量检验_检验主表.厂商类别,质量检验_检验主表.检验单号,质量检验_检验主表.行号,质量检验_检验主表.判定结果 as 结果,质量检验_检验主表.状态,质量检验_检验主表.检验日期";
			cmd.CommandText = cmd.CommandText + " from  质量检验_检验主表";
			//生成语句带条件查询
			if(strWhere != ""){
				cmd.CommandText = cmd.CommandText + "  where  " + strWhere ;
			}
		
		

			//查询
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			//表格控件绑定数据集
			ShowDataGrid(dreader);
			dreader.Close();//关闭数据库
			sqlConnection1.Close();
		}



		//显示搜索结果但是保留按搜索值过滤后的记录
		private void ShowSearchResult(string strWhere)
		{
			SqlCommand cmd = new SqlCommand();//创建并实例化命令、数据行读取对象
			cmd.Connection = sqlConnection1;//为命令指定数据库链接

			//首先判断显示字段是否有差错 如果是空 或者有差错 则应该弹出对话框提示是哪个错并返回
			if(Session["ShowFields"] == null){
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}


			 // ShowFields holds 判定结果 rather than the alias 结果 at index 3, because the like
			 // conditions below need the real column name.
			 strs= (string[])Session["ShowFields"];
			cmd.CommandText = "SELECT  质量检验_检验主表.厂商类别,质量检验_检验主表.检验单号,质量检验_检验主表.行号,质量检验_检验主表.判定结果 as 结果,质量检验_检验主表.状态,质量检验_检验主表.检验日期";
			cmd.CommandText = cmd.CommandText + " from  质量检验_检验主表";
			//生成语句带条件查询
			if(strWhere != ""){
				cmd.CommandText = cmd.CommandText + "  where  " + strWhere + " and (";
			}
			else{
				cmd.CommandText = cmd.CommandText + "  where  (";
			}
			//按照系统显示字段值生成搜索语句
			cmd.CommandText += "质量检验_检验主表." + strs[0] + " like @SearchValue ";
			for(int i = 1;i <= strs.GetUpperBound(0);i++)
			{
				cmd.CommandText += "or 质量检验_检验主表." + strs[i] + " like @SearchValue ";
			}
			cmd.CommandText += ")";
			// The term is bound as a parameter wrapped in %, so a term of 12 matches rows where
			// any of the five fields contains 12.
			cmd.Parameters.Add(new SqlParameter("@SearchValue","%" + Session["EventArg"].ToString() + "%"));

			//加排序语句
			if(Session["OrderField"] != null){
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}

			//查询
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			//表格控件绑定数据集
			ShowDataGrid(dreader);
			dreader.Close();//关闭数据库
			sqlConnection1.Close();
		}

		//显示筛选结果
		private void ShowFilterResult(string strWhere)
		{
			SqlCommand cmd = new SqlCommand();//创建并实例化命令、数据行读取对象
			cmd.Connection = sqlConnection1;//为命令指定数据库链接

			//首先判断显示字段是否有差错 如果是空 或者有差错 则应该弹出对话框提示是哪个错并返回
			if(Session["ShowFields"] == null){
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			cmd.CommandText = "SELECT  质量检验_检验主表.厂商类别,质量检验_检验主表.检验单号,质量检验_检验主表.行号,质量检验_检验主表.判定结果 as 结果,质量检验_检验主表.状态,质量检验_检验主表.检验日期";

			cmd.CommandText = cmd.CommandText + " from  质量检验_检验主表";
			if(strWhere != ""){
				cmd.CommandText = cmd.CommandText + "  where  " + strWhere + "  and ";
			}
			else{
				cmd.CommandText = cmd.CommandText + "  where  ";
			}
			// The dialog's clause is prefixed with the table name and a dot, which qualifies only
			// its first field. For example, 行号 = 5 becomes 质量检验_检验主表. 行号 = 5.
			cmd.CommandText = cmd.CommandText + "质量检验_检验主表. " + Session["EventArg"].ToString();//筛选条件

			//加排序语句
			if(Session["OrderField"] != null){
				cmd.CommandText = cmd.CommandText + " order by " + Session["OrderField"].ToString();
			}

			//查询
			sqlConnection1.Open();
			SqlDataReader dreader = cmd.ExecuteReader();

			//表格控件绑定数据集
			ShowDataGrid(dreader);
			dreader.Close();//关闭数据库
			sqlConnection1.Close();
		}



		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			//获取判定结果和状态两字段的单元格
			object ddlformobj = e.Item.Cells[3];
			// Cells 3 and 4 are the fourth and fifth columns, 结果 and 状态 in the order Init adds
			// them.
			TableCell tcellform = (TableCell)ddlformobj;
			object ddlstatusobj = e.Item.Cells[4];
			TableCell tcellstatus = (TableCell)ddlstatusobj;

		

			//判定结果的显示
			if(tcellform.Text.Trim() == "1"){//判定结果1为不合格
				// The checks run one after another on the same cell, but a replaced label never
				// equals a later code, so at most one applies. Unknown codes such as 0 are left as
				// stored.
				tcellform.Text = "不合格";
			}
			if(tcellform.Text.Trim() == "2"){//判定结果2为合格
				tcellform.Text = "合格";
			}
			if(tcellform.Text.Trim() == "3"){//判定结果3为特殊可验收
				tcellform.Text = "特殊可验收";
			}


			//状态的显示
			if(tcellstatus.Text.Trim() == "1"){//状态1为没有判定
				tcellstatus.Text = "没有判定检验单";
			}
			if(tcellstatus.Text.Trim() == "2"){//状态2为已判定存盘
				tcellstatus.Text = "已判定存盘检验单";
			}
			if(tcellstatus.Text.Trim() == "3"){//状态3为已处理完成
				tcellstatus.Text = "已处理完成检验单";
			}


		}

		/// <summary>
		/// Handlers are attached on every request because delegate subscriptions are not kept
		/// between requests.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查session（“uid”）如果没有LOGIN用户在 登入 重新登入 
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//交给服务器控件（）处理processes pending events为从服务器事件进入控件
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
		
			//函数dblDataGridClicegNumEventHandler注册代理对象 这里同时引用dblClicegNum 方法
			this.DataGridPro1.OnDblClick+=new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			
			//交给服务器控件（）处理processes pending events为从服务器事件进入控件
			this.DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);


			//首次加载窗口 置控ViewState["strWhere"]为空
			if(!IsPostBack)
			{	
				// Session["strWhere"] is copied into ViewState once, so later postbacks keep the
				// first load's condition even if the session value changes.
				if(Session["strWhere"]!=null)
					this.ViewState["strWhere"]=Session["strWhere"];
				else
					this.ViewState["strWhere"]="";
				ShowAll(this.ViewState["strWhere"].ToString());//去除过滤条件下的所有值
			
			}


			//处理Session中转过来的事件
			if (Session["Event"]!=null)
			{
				// The other frames set the event before submitting this page's form, and each case
				// clears it so a later postback does not repeat it. On a first load with an event
				// pending, the event's binding replaces the ShowAll binding above. Unknown event
				// names are left in place.
				string strEvent = Session["Event"].ToString();
				switch(strEvent)
				{
					case "ShowAll":
					{
						ShowAll(this.ViewState["strWhere"].ToString());//将搜索值和过滤条件传入，显示过滤条件下搜索值
						Session["Event"]=null;//清除会话对session的占用
						break;
					}
					case "Search":
					{
						ShowSearchResult(this.ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					}
					case "Filter":
					{
						ShowFilterResult(this.ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					}
				}//end switch
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用苦修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.edit_choose_main_Init);

		}
		#endregion

		private void edit_choose_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;//单选支持
			
			this.DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;//设置宽百分比
			this.DataGridPro1.szColumnsWidth="80,30,120,80,120";//各列宽
		
			
			// Init runs on every request, so these keys are cleared and rebuilt each time.
			Session.Remove("ShowFields");//清除SessionShowFields原有字段 根据查询要求显示字段放在session变量ShowFields中 该变量为一个数组
			Session.Remove("OrderField");//清除排序的Session
			Session.Remove("NoOrderFields");//清除不需要排序的字段
			this.strs = new string[5];//生成一个元素个数为字符串数组
			strs[0] = "检验单号";//字符串数组第一个元素
			strs[1] = "行号";//字符串数组第二个元素
			strs[2] = "检验日期";//字符串数组第三个元素
			strs[3] = "结果";//字符串数组第四个元素
			strs[4] = "状态";

			//生成数据表格的bound column（约束绑定）列集合
			for(int i = 0;i <= strs.GetUpperBound(0);i++)//返回的是strs的0维度的索引号
			{											//变量列控件属性分别设置为显示label text为字符串数组的i元素，数据绑定数据库字段值也为字符串数组的i元素
				// Each field name serves as both header and DataField, so the names must match the
				// column names or aliases in the select lists.
				BoundColumn newColumn = new BoundColumn();
				newColumn.HeaderText = strs[i];
				newColumn.DataField = strs[i];
				
				//DataGrid的Column集合添加此列
				DataGridPro1.theDataGrid.Columns.Add(newColumn);
			}
			// Once the columns exist, index 3 is changed to the real column 判定结果. The grid binds
			// to the alias 结果, but search conditions need the table column.
			strs[3] = "判定结果";
			Session.Add("ShowFields",strs);//设定session ShowFields为字符串数组
			Session.Add("NoOrderFields","");//没有不需要排序的字段
	 

		}

	}
}
