/*
 * Lists quotes with status 1 in a left frame and coordinates the other frames through Session keys
 * and startup script. Clicking a row stores its quote number in Session for the main and below
 * frames, and in ViewState["strSelection"] for later requests on this page. Page_Load acts on one
 * Session flag per request: a quote to reselect, a new number for copying the selected quote's
 * header and items, a remark update, or a delete. The database helpers share one connection, and
 * the write helpers report failure through an alert and a -1 result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price
{
	public class create_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		#region method
		/// <summary>
		/// Builds one query from the four select expressions over quotes with 状态=1 joined to their
		/// customer. DATENAME yields the year, month name and day, and the customer column is the
		/// customer code and short name joined by a dot.
		/// </summary>
		private void ShowAll()  //绑定datagridPro控件
		{
			string[] strColumn = new string[4];           //要显示的字段
			strColumn[0]="报价单号";
			strColumn[1]="DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
			strColumn[2]="基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
			strColumn[3]="DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";

			DataSet theds = new DataSet();  
			DataTable theDataTable;
			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlDataAdapter1.SelectCommand=sqlCommand1;
			sqlCommand1.Connection=sqlConnection1;

			sqlConnection1.Open();		   // 打开数据库连接
			sqlCommand1.CommandText="select " +strColumn[0];	//指定sql语句
			for(int i=1;i<=strColumn.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+=","+strColumn[i];
			}
			sqlCommand1.CommandText+="  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where  销售订单_报价主表.状态=1 ";
			sqlDataAdapter1.Fill(theds);
			theDataTable=theds.Tables[0];
			sqlConnection1.Close();

			// The status column is appended as index 4, after the four selected columns, and every
			// row gets one fixed label because the query only returns status 1. Its name matches
			// the fifth bound column built in create_left_Init.
			theDataTable.Columns.Add(new DataColumn("状态",typeof(string)));
			for(int i=0;i<theDataTable.Rows.Count;i++)
			{
				theDataTable.Rows[i][4]="1.未审核";
			}

			// This snapshot lets the delete branch reselect the first remaining quote; an empty
			// result stores nothing new.
			if(theDataTable!=null && theDataTable.Rows.Count!=0)     //为update和Delete提供db数据
			{
				ViewState.Add("dtShow",theDataTable);
			}
			DataGridPro1.DataSource=theDataTable;
			DataGridPro1.DataBind();
		}

		private int DeleteQuote(string strQuote)
		{
			//同步删除报价子表（一）
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			sqlCommand1.CommandText="delete  销售订单_报价子表  where  报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuote));
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,null,"报价单删除成功！");
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				sqlConnection1.Close();
				return -1;
			}
			//同步删除报价主表（二）
			sqlCommand1.CommandText="delete  销售订单_报价主表  where  报价单号=@QuoteID";
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,null,"报价单记录项删除成功！");
			}
			catch(Exception err)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
				sqlConnection1.Close();
				return -1;
			}
			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Handles a row click; -1 means no row was clicked. Cell 0 holds the quote number because
		/// 报价单号 is the first bound column.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int iMouseClickedPosition=iMouseClickedRowIndex;
			if(iMouseClickedPosition==-1)
			{
				return;
			}

			string strPlaceToStore=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[iMouseClickedPosition])).Cells[0].Text.ToString().Trim();
			// The number goes to Session for the frames reloaded below, and to ViewState so later
			// copy, remark and delete requests on this page know the selection.
			Session.Add("strSelectMain",strPlaceToStore);
			Session.Add("strSelectBelow",strPlaceToStore);
			Session.Add("Event","Edit_Del");//warning !!!ASP.NET内置
			ViewState.Add("strSelection",strPlaceToStore);  //保存当前要删除的报价，在Page_Load中用到。
			// Submitting the top frame and reloading the main and below frames makes them pick up
			// the new Session values.
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\"");
			JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\"");
		}

		/// <summary>
		/// Inserts a copy of one quote header under ViewState["strNewQuoteID"]. Returns -1 when the
		/// source quote has no row or the insert fails, and 0 otherwise.
		/// </summary>
		private int CopyQuote(string strOldQuote)
		{   //增加报价单主表 

			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlDataAdapter1.SelectCommand=sqlCommand1;
			sqlCommand1.Connection=sqlConnection1; 
			
			
			DataTable dtQuote;
			DataSet ds = new DataSet();

			string strInsertTitle=null,strInsertValue=null;

			sqlConnection1.Close(); 
			sqlConnection1.Open();
			
			// 获取要copy的报价信息。
			sqlCommand1.CommandText="select  客户编号,部门编号, 销售员,报价日期,有效日期,跟催日期,货币名称,汇率,备注,制单人    from   销售订单_报价主表   where  报价单号=@OldQuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@OldQuoteID",strOldQuote));
			sqlDataAdapter1.Fill(ds,"报价主表");
			dtQuote=ds.Tables["报价主表"];

			//增加报价单主表
			if(dtQuote!=null && dtQuote.Rows.Count!=0)
			{
				strInsertTitle="报价单号";   //增加报价单主表
				strInsertValue="@NewQuoteID";
				sqlCommand1.Parameters.Add(new SqlParameter("@NewQuoteID",ViewState["strNewQuoteID"].ToString()));

				// Only non-empty values are copied, and DBNull converts to an empty string, so
				// null columns are left out of the insert. Each column's caption, which a filled
				// DataTable sets to the column name, becomes the insert column, and its index
				// names the parameter. If 部门编号 were empty, the columns would read
				// 报价单号,客户编号,销售员,... with values @NewQuoteID,@p0,@p2,...
				for(int i=0;i<dtQuote.Columns.Count;i++)
				{
					if(dtQuote.Rows[0][i].ToString()!="")
					{
						strInsertTitle=strInsertTitle+","+dtQuote.Columns[i].Caption.ToString();
						strInsertValue=strInsertValue+",@p"+i.ToString();
						sqlCommand1.Parameters.Add(new SqlParameter("@p"+i.ToString(),dtQuote.Rows[0][i]));
					}
				}
				//1.1增加报价单主表
			}
			else
			{
				return -1;
			}

			if(strInsertTitle!=null)
			{
				sqlCommand1.CommandText=string.Format(" insert  into  销售订单_报价主表({0}) values({1})",strInsertTitle,strInsertValue);
				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Writes the creation log entry using the 自动编号 of the new header row; nothing is logged if
		/// the row is not found.
		/// </summary>
		private void Log(string strQuoteID)
		{
			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			sqlCommand1.CommandText="select  自动编号  from  销售订单_报价主表   where  报价单号=@QuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@QuoteID",strQuoteID));
			dr =sqlCommand1.ExecuteReader();   			
			if(dr.Read())           //Log of Create Quote
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,dr[0].ToString(),"增加报价单成功！");
			}
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Copies each item row of the source quote to the new number, one insert per row with the
		/// parameters cleared each time. Returns -1 when the source has no items or an insert
		/// fails; rows inserted before a failure stay in place.
		/// </summary>
		private int CopyQuoteItem(string strOldQuote)
		{
			SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlDataAdapter1.SelectCommand=sqlCommand1;
			sqlCommand1.Connection=sqlConnection1; 
			
			DataTable dtQuoteItem;
			DataSet ds = new DataSet();

			string strInsertTitle=null,strInsertValue=null;

			sqlConnection1.Close(); 
			sqlConnection1.Open();
			
			//获取子项
			sqlCommand1.CommandText=" select  行号, 物料编号 , 报价数量,单位 , 报价单价, 报价金额, 税率 ,含税单价, 税额,  价税合计, 折扣率, 折扣金额  from  销售订单_报价子表  where  报价单号=@OldQuoteID";
			sqlCommand1.Parameters.Add(new SqlParameter("@OldQuoteID",strOldQuote));
			sqlDataAdapter1.Fill(ds,"报价子表");
			dtQuoteItem=ds.Tables["报价子表"];
			if(dtQuoteItem==null || dtQuoteItem.Rows.Count==0)   //是否有子项
			{
				sqlConnection1.Close();
				return -1;
			}

			//增加报价单子表
			ViewState.Add("dtQuoteItem",dtQuoteItem);    //按行写日志
			for(int i=0;i<dtQuoteItem.Rows.Count;i++)
			{
				strInsertTitle=null;
				strInsertValue=null;
				sqlCommand1.Parameters.Clear();

				strInsertTitle="报价单号";
				strInsertValue="@NewQuoteID";
				sqlCommand1.Parameters.Add(new SqlParameter("@NewQuoteID",ViewState["strNewQuoteID"].ToString()));

				for(int j=0;j<dtQuoteItem.Columns.Count;j++)
				{
					if(dtQuoteItem.Rows[i][j].ToString()!="")
					{
						// 物料编号 and 单位 are trimmed of padding before insert; other values go in as
						// read.
						if(dtQuoteItem.Columns[j].Caption.ToString()=="物料编号")
						{
							strInsertTitle+=",物料编号";
							strInsertValue=strInsertValue+",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),dtQuoteItem.Rows[i][j].ToString().Trim()));
						}
						else if(dtQuoteItem.Columns[j].Caption.ToString()=="单位")
						{
							strInsertTitle+=",单位";
							strInsertValue=strInsertValue+",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),dtQuoteItem.Rows[i][j].ToString().Trim()));
						}
						else
						{
							strInsertTitle=strInsertTitle+","+dtQuoteItem.Columns[j].Caption.ToString();
							strInsertValue=strInsertValue+",@p"+j.ToString();
							sqlCommand1.Parameters.Add(new SqlParameter("@p"+j.ToString(),dtQuoteItem.Rows[i][j]));
						}
					}
				}
				sqlCommand1.CommandText=string.Format(" insert  into  销售订单_报价子表({0}) values({1})",strInsertTitle,strInsertValue);
				try
				{
					sqlCommand1.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+err.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
			sqlConnection1.Close();
			return 0;
		}

		/// <summary>
		/// Logs each copied item by finding its new row through the new quote number and 物料编号,
		/// which is column 1 of the saved table. If two items share a material code, each lookup
		/// reads the first matching row.
		/// </summary>
		private void AddLog()//写日志
		{
			if(ViewState["dtQuoteItem"]==null) //子项为空
			{
				return ;
			}

			DataTable dtQuoteItem=(DataTable)ViewState["dtQuoteItem"];

			SqlDataReader dr;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection=sqlConnection1; 
			sqlConnection1.Close(); 
			sqlConnection1.Open();

			//记日志说明
			for(int i=0;i<dtQuoteItem.Rows.Count;i++)
			{
				sqlCommand1.CommandText="select  自动编号  from  销售订单_报价子表   where  报价单号=@NewQuoteID and 物料编号=@ItemID";
				sqlCommand1.Parameters.Clear();
				sqlCommand1.Parameters.Add(new SqlParameter("@NewQuoteID",ViewState["strNewQuoteID"].ToString()));
				sqlCommand1.Parameters.Add(new SqlParameter("@ItemID",dtQuoteItem.Rows[i][1].ToString()));
				dr =sqlCommand1.ExecuteReader();   			
				if(dr.Read())           //Log of Create Quote
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,285,dr[0].ToString(),"增加报价单记录项成功！");
				}
				dr.Close();
			}
			sqlConnection1.Close();
		}
		#endregion

		#region event function
		/// <summary>
		/// Requests without a logged-in user are redirected to the login page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx"); 
				Response.End();
			}

			if(!IsPostBack)
			{
				//datagridpro的属性
				DataGridPro1.szColumnsWidth="70,70,80,70,60";

				ShowAll();          //随时签入签出
			}
			// The selection handler is attached on every request, since event subscriptions do not
			// survive postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// A quote number handed over in Session["strQuoteID"] is reselected: the list is
			// rebound, the main and below frames are pointed at it, and the key is consumed.
			if(Session["strQuoteID"]!=null)
			{
				ShowAll();
				Session.Add("strSelectMain",Session["strQuoteID"].ToString());
				Session.Add("strSelectBelow",Session["strQuoteID"].ToString());
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\"");
				JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\"");

				Session.Remove("strQuoteID");
				return ;
			}

			// A new number from the copy dialog is moved into ViewState, where CopyQuote,
			// CopyQuoteItem, Log and AddLog read it. Copying needs a selected quote, and items are
			// copied only after the header insert succeeds. Each log step runs only after its copy
			// succeeded, and this branch returns before the final rebind.
			if(Session["strNewQuoteID"]!=null)
			{
				ViewState.Add("strNewQuoteID",Session["strNewQuoteID"].ToString());
				Session.Remove("strNewQuoteID");

				if(ViewState["strSelection"]==null)
				{
					return ;
				}
				// 拷贝报价单过程
				if(CopyQuote(ViewState["strSelection"].ToString())!=-1)
				{
					Log(ViewState["strNewQuoteID"].ToString());          //增加

					if(CopyQuoteItem(ViewState["strSelection"].ToString())!=-1)
					{
						AddLog();
					}
				}
				return ;
			}

			//更新日志后做一系列更新
			if(Session["strRemarkData"]!=null)
			{
				// After a remark update, the selected quote is handed to the top frame under two
				// Session keys, and that frame's form is resubmitted.
				Session.Remove("strRemarkData");

				if(ViewState["strSelection"]!=null)
				{
					Session.Add("strSelectQuoteID",ViewState["strSelection"].ToString());
					Session.Add("strQuoteIDMain",ViewState["strSelection"].ToString());
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");
				}
				
				return;
			}

			//删除
			if(Session["Event_Delete"]!=null)
			{
				// After a successful delete, the selection is cleared and the list rebound.
				// DelSuccess is flagged for the top frame, and the first row of the refreshed
				// snapshot is opened in the main and below frames.
				Session.Remove("Event_Delete");
				if(ViewState["strSelection"]!=null && DeleteQuote(ViewState["strSelection"].ToString())!= -1)
				{
					ViewState.Remove("strSelection");
					ShowAll();
					Session.Add("DelSuccess","yes");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].create_top");  
					
					if(ViewState["dtShow"]!=null)     //删除后是最后一行而页面还没刷新
					{ 
						DataTable dt=(DataTable)ViewState["dtShow"];   //重定位
						if(dt!=null && dt.Rows.Count!=0)
						{
							Session.Add("strSelectMain",dt.Rows[0][0].ToString());
							Session.Add("strSelectBelow",dt.Rows[0][0].ToString());
							JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"create_main.aspx\"");
							JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_below\"].location=\"create_below.aspx\"");
						}
					}
				}
			} //删除结束

			// Reached on first load, after a delete and on any request without a flag; rebinds the
			// list from the database.
			ShowAll();
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so create_left_Init is subscribed
			// before the Init event is raised.
			base.OnInit(e);
		}
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_left_Init);
		}
		#endregion

		/// <summary>
		/// Builds the grid's five bound columns before any binding. Each DataField must match a
		/// column produced by ShowAll: 报价单号, the aliases 报价日期, 客户信息 and 跟催日期, and the appended 状态.
		/// </summary>
		private void create_left_Init(object sender, System.EventArgs e)
		{   
			string[] strDeveloperPuts = new string[5];           //要显示的字段
			//以下为必须填写属性，写在页面代码的OnInit()中.

			strDeveloperPuts[0]="报价单号";
			strDeveloperPuts[1]="报价日期";
			strDeveloperPuts[2]="客户信息";
			strDeveloperPuts[3]="跟催日期";
			strDeveloperPuts[4]="状态";

			DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;//******
			DataGridPro1.bAllowMultiSelection=false;//******

			BoundColumn theColumn;    //生成头信息
			
			for(int i=0;i<=strDeveloperPuts.GetUpperBound(0);i++)
			{
				theColumn = new BoundColumn();
				theColumn.HeaderText=strDeveloperPuts[i];
				theColumn.DataField=strDeveloperPuts[i];
				DataGridPro1.theDataGrid.Columns.Add(theColumn);
			}
		}

	}
}
