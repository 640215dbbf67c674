/*
 * Lists the general-ledger classification codes and their descriptions for one category in a
 * DataGridPro grid, and lets the user pick one. On the first load the category comes from Session
 * or the request and is kept in ViewState for later postbacks. A command in Session["Event"]
 * re-queries the grid as a full list, a search or a filter. A single-click selection stores the
 * code in Session and submits the top frame's form. A double-click returns the code to the opening
 * window and closes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CommonUtility;
using brametra.CustomControl;


/***************************************************************************************
 * 程序说明:选在框选择总帐分类主界面
 * 编写时间:2005 年 11 月 06 日
 * 修改时间:
 *          2005年11月23日 开始用c#重写 
 * 相关网页:
 * 
 ***************************************************************************************/
namespace brametra.CommonUtility.comInterface
{
	public class AccountCode_choose_main : System.Web.UI.Page
	{
		protected DBZenberia ff_database=new DBZenberia();
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick+=new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
			if(this.Page.IsPostBack)
			{
				// 不清空显示的记录
			}
			else
			{
				// ：如果是从外部进入的则拿出在外部赋给sCatelog的参数，
				// 如果仅是返回，则Catelog值已保存为本页的Viewstate的值
				if(Session["sCatalog"]==null && Request["sCatalog"]==null)
				{
					// With no category from either source, nothing is bound and any pending
					// Session["Event"] is not handled.
					return;
				}
				//采用其它方式传输参数导致引用该参数的地方报异常终止
				//暂时时用Session方式临时转存引用地址.
				// (除使用Session传参与纯JS脚本的参考错误外用传统方式传参)
				this.ViewState["sCatalog"]=Session["sCatalog"]==null?Request["sCatalog"]:Session["sCatalog"];
				this.ShowAll(this.ViewState["sCatalog"].ToString());
			}
			// Runs on the first load as well as on postbacks, so a pending "ShowAll" on the first
			// load queries the same data twice.
			if(Session["Event"]==null)
			{
				return;
			}
			switch(Session["Event"].ToString())
			{
				// Each handled case clears Session["Event"] so the next postback does not repeat
				// it; unrecognised values are left in place.
				case "ShowAll":
					this.ShowAll(this.ViewState["sCatalog"].ToString());
					Session["Event"]=null;
					break;
				case "Search":
					this.ShowSearchResult();
					Session["Event"]=null;
					break;
				case "Filter":
					this.ShowFilterResult();
					Session["Event"]=null;
					break;
				default:
					break;
			}
		}

		private void ShowSearchResult()
		{
			//以下语句是将值插入或更新到数据表：
			string sqlzk = String.Format(" select 总帐分类,说明 from 基础信息_总账分类 "+
				" where ((类别='{0}') AND (总帐分类 like '%{1}%'  "+
				" OR  说明 like '%{2}%')) ORDER BY 总帐分类",this.ViewState["sCatalog"].ToString().Replace("'","''"),
				Session["EventArg"].ToString().Replace("'","''"),Session["EventArg"].ToString().Replace("'","''"));
			this.ff_database.ExecuteSelectCommand(sqlzk,"result");
			this.ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void ShowFilterResult()
		{
			//Session["EventArg"]的数据来自:filter.htm中的FilterMaker.htm返回的where表达式
			string sqlzk = String.Format(" select 总帐分类,说明 FROM 基础信息_总账分类 "+
				" where 类别=@Catalog and ({0} ) ORDER BY 总帐分类",DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),this.ff_database.theSqlSelectCommand));
			// @Catalog is added to the same command object that ParameterizeFilter received,
			// before the query runs on it.
			this.ff_database.theSqlSelectCommand.Parameters.Add(new SqlParameter("@Catalog",this.ViewState["sCatalog"].ToString()));
			this.ff_database.ExecuteSelectCommand(sqlzk,"filterresult");
			this.ShowDataGrid(this.ff_database.theDataSet.Tables["filterresult"]);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		private void ShowAll(string sCatalog)
		{
			// The N prefix makes the category a Unicode literal.
			string sqlzk = String.Format("SELECT 总帐分类,说明 "+
				"FROM 基础信息_总账分类 WHERE 类别=N'{0}'  ORDER BY 总帐分类",sCatalog.Replace("'","''"));
			this.ff_database.ExecuteSelectCommand(sqlzk,"result");
			this.ShowDataGrid(ff_database.theDataSet.Tables["result"]);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,Boolean[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// A result of -1 means no row is selected; the stored selection is cleared, but the
			// top frame is still submitted so it sees the change.
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			if(index==-1)
			{
				Session["Selection"]=null;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].AccountCode_choose_top");
				return;
			}
			string strAcCode=((TableCell)(DataGridPro1.theDataGrid.Items[index].Cells[0])).Text;
			// Strips the &nbsp; that the grid renders for an empty cell, so a blank code is stored
			// as an empty string.
			strAcCode=strAcCode.Replace("&nbsp;","");
			Session.Add("Selection",strAcCode);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].AccountCode_choose_top");
		}

		private void DataGridPro1_OnDblClick(ref DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			string strAcCode=((TableCell)(DataGridPro1.theDataGrid.Items[index].Cells[0])).Text;
			strAcCode=strAcCode.Replace("&nbsp;","");
			Session.Add("AcCode",strAcCode);
			// The code is URL-encoded before it is placed inside the single-quoted script string
			// given to window.returnValue.
			JSUtil.ExecuteBlock(this,string.Format("window.returnValue='{0}'",Server.UrlEncode(strAcCode))); 
			JSUtil.CloseWindow(this);
		}

		protected override void OnInit(System.EventArgs e)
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
			this.Init += new System.EventHandler(this.AccountCode_choose_main_Init);
		}

		private void AccountCode_choose_main_Init(object sender, System.EventArgs e)
		{
			// Columns are added during Init, so they exist before Load binds data and before grid
			// events are raised on postback.
			DataGridPro1.szColumnsWidth="80,200,200";
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			// Each name serves as both the header text and the data field, so it must match the
			// column names selected by the queries.
			string[] theall={"总帐分类","说明"};
			for(int i=0;i<=theall.GetUpperBound(0);i++)
			{
				BoundColumn tc=new BoundColumn();
				tc.HeaderText=theall[i];
				tc.DataField=theall[i];
				DataGridPro1.theDataGrid.Columns.Add(tc);
			}
		}
	}
}
