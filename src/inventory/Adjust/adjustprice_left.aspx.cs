/*
 * List frame showing ADJI adjustment headers with status OP or CL in a two-column grid of number
 * and acceptance date. The Init handler builds the columns and the strShowFileds names that every
 * query reuses as its select list, so the two stay in step. Page_Load loads all rows on the first
 * request, then runs any ShowAll, Search or Filter request left in Session["Event"] and clears it.
 * Selecting a row opens that document in the two main frames and posts its number to the toolbar
 * frame as SelectionNumber.
 */
namespace brametra.inventory.Adjust
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	///	adjustprice_left 的摘要说明。
	/// </summary>
	public class adjustprice_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		
		//定义数组strShowFileds 存放要显示的字段名
		protected String[] strShowFileds; 
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检查
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(!IsPostBack)
			{				
				ShowAll();
			}


			//事件处理函数
			DataGridPro1.functionSelectedIndexChangedEventHandler += new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);


			//自定义事件
			if(Session["Event"] !=null)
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
						Session["Event"] = null;
						break;
					default:
						break;
				}		 
			}
		}

		private void ShowSearchResult()
		{
			//构造select SQL 
			string strSelectSQL="Select  " + strShowFileds[0];	

			for(int iCounter=1;iCounter<=strShowFileds.GetUpperBound(0);iCounter++)
			{ 
				strSelectSQL=strSelectSQL+ "," +strShowFileds[iCounter] ; 
			}  
			     // Session["EventArg"] holds the search text, matched with LIKE against the
			     // document number and against the date as text from convert style 20, which has
			     // the form yyyy-mm-dd hh:mi:ss; typing 05, for example, matches numbers or dates
			     // containing 05.
			     strSelectSQL=strSelectSQL+"   from  仓储库存_调整主表 where 业务编号='ADJI'    and  "+
                                                                      "   (状态='OP' or "+
                                                                      "状态='CL') "+
				                                 "  and" +
				                                      "  ("+strShowFileds[0]+ 
				                                     " like  '%"+Session["EventArg"].ToString().Replace("'","''")+"%'";
				        
                strSelectSQL=strSelectSQL+  " or convert(char(19),"+strShowFileds[1]+",20) like '%"+
					                   Session["EventArg"].ToString().Replace("'","''")+"%'";

				strSelectSQL=strSelectSQL+")";
			
				//建立访问数据库对象
			DBZenberia  db= new DBZenberia();
			db.ExecuteSelectCommand(strSelectSQL,"仓储库存_调整主表");
			
			ShowDataGrid(db.theDataSet.Tables["仓储库存_调整主表"]);
		}

		private void ShowFilterResult()
		{
			//显示可见字段
			//构造select SQL 
			string strSelectSQL="Select  " + strShowFileds[0];	

			for(int iCounter=1;iCounter<=strShowFileds.GetUpperBound(0);iCounter++)
			{ 
				strSelectSQL=strSelectSQL+ "," +strShowFileds[iCounter] ; 
			}    

			strSelectSQL=strSelectSQL+   "   from  仓储库存_调整主表  where 业务编号='ADJI' " +
				"  and   (状态='OP' or 状态='CL') "+
				" and (" + Session["EventArg"].ToString() + ")" ;

			DBZenberia  db= new DBZenberia();
			db.ExecuteSelectCommand(strSelectSQL,"仓储库存_调整主表");
			
			ShowDataGrid(db.theDataSet.Tables["仓储库存_调整主表"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			//点击记录某行触发事件
			int i = DataGridPro1.GetFirstSelectedItemIndex();
			// -1 means no row is selected: the stored selection is removed and the toolbar is
			// posted with {*null*}.
			if(i == -1)
			{
				Session.Remove("DataGridSelection");

				//确保工具条能正确定位操作权限
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustprice_top.action=\"adjustprice_top.aspx?SelectionNumber={*null*}\";\n "+
					                         "parent.frames[\"frame_top\"].adjustprice_top.submit();");


				// The main frames are reset to empty show pages unless Session["EventArg"] holds a
				// particular literal marker.
				if( Session["EventArg"] == null || Session["EventArg"].ToString() != "Yes{************}" )
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustprice_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downShow.aspx\"");
				}
				// EventArg is cleared on both paths so a stale value is not carried into the next
				// selection change.
				Session["EventArg"] = null;
				return;
			}

			Session["EventArg"] = null;

			int iCol = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,strShowFileds[0]);
			// The cell text from the 单据编号 column is the selected document number; it is
			// URL-encoded before going into each frame address.
			string strX = DataGridPro1.theDataGrid.Items[i].Cells[iCol].Text;
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"adjustprice_main_topShow.aspx?strNumber="+Server.UrlEncode(strX)+"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downShow.aspx?strNumber="+Server.UrlEncode(strX)+"\"");

			//确保工具条能正确定位操作权限
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].adjustprice_top.action=\"adjustprice_top.aspx?SelectionNumber="+Server.UrlEncode(strX)+"\";\n "+
				"parent.frames[\"frame_top\"].adjustprice_top.submit();");
		}
		
		private void ShowAll()
		{
			//构造select SQL 
			string strSelectSQL="Select  " + strShowFileds[0];	

			for(int iCounter=1;iCounter<=strShowFileds.GetUpperBound(0);iCounter++)
			{ 
				strSelectSQL=strSelectSQL+ "," +strShowFileds[iCounter] ; 
			}    

            strSelectSQL=strSelectSQL+"   from  仓储库存_调整主表  where 业务编号='ADJI' "+
                                                                       " and  (状态='OP' or "+
                                                                       "状态='CL')  ";
			
			
			//建立数据库访问对象
			DBZenberia  db= new DBZenberia();
			db.ExecuteSelectCommand(strSelectSQL,"仓储库存_调整主表");
			
			ShowDataGrid(db.theDataSet.Tables["仓储库存_调整主表"]);				  
		}
		
		private void ShowDataGrid(DataTable  DT)
		{ 
			//显示查询结果
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();		
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// 编译器必需的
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
			this.Init+= new EventHandler(adjustprice_left_Init);
		}

		#endregion

		private void adjustprice_left_Init(object sender, System.EventArgs e)
		{
			//做初始化准备工作
			//设定显示记录的方式，铺满整个页面
			if(!IsPostBack)
			{
				// Full alignment is set only on the first request.
				DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;  
			}	

			//设定每条记录的显示宽度
			DataGridPro1.szColumnsWidth="80,120";
			// Only one row can be selected, which suits the handler reading just the first
			// selected index.
			DataGridPro1.bAllowMultiSelection=false;

			//设定显示记录的对应的字段名
			strShowFileds=new  String[2];       //注,在定义数组的时候需要指定数组的大小
			strShowFileds[0]="单据编号";
			strShowFileds[1]="验收日期";
			
			//动态添加dataGrid显示字段
			for(int iCounter=0;iCounter<=strShowFileds.GetUpperBound(0);iCounter++)
			{
				BoundColumn  BoundCol = new BoundColumn();  
				
				//设定每个数据栏位的标题名称
				BoundCol.HeaderText = strShowFileds[iCounter];  
				
				BoundCol.DataField = strShowFileds[iCounter]; 
				if( iCounter==1 )
				{
					// The date column uses the short date format {0:d}.
					BoundCol.DataFormatString="{0:d}";
				}
				DataGridPro1.theDataGrid.Columns.Add(BoundCol);
			}
		}
	}
}
