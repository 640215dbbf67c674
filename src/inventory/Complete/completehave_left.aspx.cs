/*
 * Shows, in a single-select grid, the business master rows with 业务编号 7101, 有无订单 R, 反冲类型 other than
 * B and 状态 OP or CL. The Init handler builds three bound columns from strShowFileds. Page_Load
 * shows all rows on the first request. When another page has set Session["Event"] to ShowAll,
 * Search or Filter, it re-queries using Session["EventArg"] and then clears Event. Selecting a row
 * points the two main frames at their detail pages with the row's 单据编号 and resubmits the top
 * frame's form; clearing the selection resets them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.inventory.Complete
{
	/// <summary>
	/// completehave_left 的摘要说明。
	/// </summary>
	public class completehave_left : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		//设置显示的字段
		protected string[] strShowFileds;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检查，没有登陆则重定向到登陆画面
			if(Session["uid"]==null || Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}

			//处理数据绑定事件
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			//第一次显示时打开显示全部记录
			if(!Page.IsPostBack)
			{
				this.ShowAll();
			}

			//注册dataGrid选择变化事件
			DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);

			//判断是搜索还是全显示
			if(Session["Event"]!=null)
			{
				// Event is cleared after use so that later postbacks do not repeat the query.
				switch ( Session["Event"].ToString())
				{

					case "ShowAll":
						this.ShowAll();
						Session["Event"]=null;
						return;


					case "Search":
						this.ShowSearchResult();
						Session["Event"] = null;
						return;


					case "Filter":
						this.ShowFilterResult();
						Session["Event"] = null;
						break;
				}
			}
		}

		//得到搜索结果
		private void ShowSearchResult()
		{                          
			// Produces "Select  单据编号,单据日期,状态".
			string theSQL = "Select  " + strShowFileds[0];
			for (int i=1; i<=strShowFileds.GetUpperBound(0); i++)
			{
				theSQL =  theSQL + "," + strShowFileds[i];				
			}
			// The quote-escaped search text is matched by LIKE against the number, against the
			// date converted with style 20 to 19 characters, and exactly against the status.
			string strSearch = Session["EventArg"].ToString().Replace("'","''");
			theSQL = theSQL + "   from  仓储库存_业务主表 where 业务编号='7101' and  有无订单='R' and  反冲类型<>'B'  and   (状态='OP' or 状态='CL')   and  ("+this.strShowFileds[0]+" like  '%"+strSearch+"%'"
				+" or convert(char(19),"+this.strShowFileds[1]+",20) like '%"+strSearch+"%'"
				+" or "+this.strShowFileds[2]+" like '"+strSearch.Replace("未改库存","OP").Replace("已改库存","CL")+"'";

			theSQL = theSQL + ")";

			DBZenberia theDBZenberia = new DBZenberia();
			theDBZenberia.ExecuteSelectCommand(theSQL,"仓储库存_业务主表");

			this.ShowDataGrid(theDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}

		//过滤
		private void ShowFilterResult()
		{
			string theSQL = "Select  " + strShowFileds[0];
			for (int i=1; i<=strShowFileds.GetUpperBound(0); i++)
			{
				theSQL =  theSQL + "," + strShowFileds[i];				
			}
			DBZenberia theDBZenberia = new DBZenberia();
			// The clause goes through DBUtil.ParameterizeFilter together with the DBZenberia
			// select command. The parentheses keep its and/or terms apart from the fixed
			// conditions.
			theSQL = theSQL + "   from  仓储库存_业务主表  where 业务编号='7101' and  有无订单='R' and   反冲类型<>'B'  and   (状态='OP' or 状态='CL')  and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), theDBZenberia.theSqlSelectCommand) + ")";
			
			theDBZenberia.ExecuteSelectCommand(theSQL,"仓储库存_业务主表");

			this.ShowDataGrid(theDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}


		//选择变化
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			string strNumber;
			// -1 means no row is selected.
			int theRowIndex = DataGridPro1.GetFirstSelectedItemIndex();
			if (theRowIndex==-1)
			{
				Session.Remove("DataGridSelection");
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completehave_top.action=\"completehave_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].completehave_top.submit();");

				// The main frames are reset unless EventArg holds the exact marker string compared
				// here; EventArg is cleared either way.
				if (Session["EventArg"]==null || Session["EventArg"].ToString()!="Yes{************}")
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx\"");
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx\"");

				}
				Session["EventArg"]=null;
				return;
			}

			Session["EventArg"]=null;
			// The column is looked up by its header name rather than by a fixed position.
			int theIndex = UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,this.strShowFileds[0]);
			
			strNumber = DataGridPro1.theDataGrid.Items[theRowIndex].Cells[theIndex].Text;
			// The number is URL-encoded because it is placed into query strings inside script
			// text.
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_top\"].location=\"completehave_main_topShow.aspx?strNumber=" + Server.UrlEncode(strNumber) +"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"completehave_main_downShow.aspx?strNumber=" + Server.UrlEncode(strNumber) +"\"");
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].completehave_top.action=\"completehave_top.aspx?SelectionNumber=" + Server.UrlEncode(strNumber) +"\";\n parent.frames[\"frame_top\"].completehave_top.submit();");

		}

		// 绑定DATA处理事件
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
		
			//判断单子是否被签订过
			TableCell myCell = ((TableRow)e.Item).Cells[2];

			if (myCell.Text.Trim()=="OP")
			{
				myCell.Text = "未改库存";
			}

			if (myCell.Text.Trim()=="CL")
			{
				myCell.Text = "已改库存";
			}
		}


		//得到全部记录
		private void ShowAll()
		{
			string theSQL = "Select  " + strShowFileds[0];
			for (int i=1; i<=strShowFileds.GetUpperBound(0); i++)
			{
				theSQL =  theSQL + "," + strShowFileds[i];				
			}

			theSQL = theSQL + "   from  仓储库存_业务主表  where 业务编号='7101' and  反冲类型<>'B'  and   有无订单='R' and     (状态='OP' or 状态='CL')  ";

			DBZenberia theDBZenberia = new DBZenberia();
			theDBZenberia.ExecuteSelectCommand(theSQL,"仓储库存_业务主表");

			this.ShowDataGrid(theDBZenberia.theDataSet.Tables["仓储库存_业务主表"]);
		}

		//显示DATAGRID
		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();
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
			this.Init += new System.EventHandler(this.completehave_left_Init);

		}

		private void completehave_left_Init(object sender, System.EventArgs e)
		{
			//设置DataGridPro的属性
			if(!Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;//双窗口视图
			}
            // One width for each of the three columns.
            DataGridPro1.szColumnsWidth = "80,80,60";
			DataGridPro1.bAllowMultiSelection = false;//不允许多选

			//构造字段数组
			strShowFileds = new string[3];//显示的字段数组

			strShowFileds[0] = "单据编号";
			strShowFileds[1] = "单据日期";
			strShowFileds[2] = "状态";

			//添加显示的字段列
			for (int i=0; i<=strShowFileds.GetUpperBound(0); i++)
			{
				BoundColumn myBoundColumn = new BoundColumn();
				myBoundColumn.HeaderText = strShowFileds[i];
				myBoundColumn.DataField = strShowFileds[i];
				
				//这一列是否需要日期型显示
				if ( i ==1)
				{
					// The 单据日期 column is displayed as a short date.
					myBoundColumn.DataFormatString="{0:d}";			
				
				}
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);

			}
		}
		#endregion

		
	}
}
