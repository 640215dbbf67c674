/*
 * Lists purchase order lines whose status is OP or IN in a grid inside a frameset, and hands the
 * chosen line back to the caller. The Init handler fills strs and builds the grid's bound columns
 * from it. Page_Load then binds either all rows or, when the top frame has left a Search or Filter
 * event in Session["Event"] with its argument in Session["EventArg"], only the matching rows. The
 * event is cleared after it runs, so it runs once. A single click posts the selected key to the
 * top frame, and a double click returns the key through Session["thingNumber"] and closes the
 * dialog.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using CrystalDecisions.CrystalReports.Engine;


namespace brametra.inventory.Purchase
{
	/// <summary>
	/// stockNumber_choose_main 的摘要说明。
	/// </summary>
	public class stockNumber_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Column names used both for every SELECT list and for the grid's bound columns. They are
		/// filled in the Init handler, so every query method relies on Init having run first.
		/// </summary>
		protected string[] strs;
		/// <summary>
		/// Shared by all query methods: each one opens it and closes it after binding.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// With no user id in session the request is redirected and ended before any grid work;
			// the return keeps the rest of the handler from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");

				Response.End();
				return;
			}

			// Wired before the postback check, so the handlers are in place on postbacks as well
			// as on the first load.
			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			// The first load shows every open row; a pending session event below may rebind the
			// grid again in the same request.
			if (!this.IsPostBack)
			{
				this.ShowAll();
			}

			// The top frame sets Session["Event"] before it submits this frame. Each case clears
			// it, so a later plain postback does not repeat the search or filter. Unknown values
			// are left in place.
			if(Session["Event"] != null )
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						this.ShowAll();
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
				}
			}
		}
		private void ShowSearchResult()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// Builds a comma-separated column list from strs in array order, e.g. eight names give
			// SELECT c0,c1,...,c7.
			cmd.CommandText="SELECT "+this.strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+this.strs[i];
			}
			// The search term is matched as a substring against every listed column. The
			// alternatives are OR-ed inside one parenthesised group, so the status condition still
			// applies to all of them.
			cmd.CommandText=cmd.CommandText+"  from 采购进货_订单子表 where  (状态='OP' or 状态='IN') and  ("+this.strs[0]+" like '%'+@EventArg+'%'";
			for(int j=1;j<=this.strs.GetUpperBound(0);j++)
			{
				cmd.CommandText=cmd.CommandText+"  or "+this.strs[j]+" like '%'+@EventArg+'%'";
				// The due-date column is also turned into a yyyy-mm-dd hh:mi:ss string (style 20),
				// so a typed date fragment can match it.
				if(this.strs[j]=="预交日期")
				{
					cmd.CommandText=cmd.CommandText+"  or convert( char(19),"+this.strs[j]+",20) like '%'+@EventArg+'%'";
				}
			}
			cmd.CommandText=cmd.CommandText+")";
			// The term is passed as a parameter; Session["EventArg"] must be set, or ToString
			// throws.
			cmd.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value=Session["EventArg"].ToString();
			this.sqlConnection1.Open();
			SqlDataReader dataReader=cmd.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowFilterResult()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			cmd.CommandText="SELECT "+this.strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+this.strs[i];
			}
			// Session["EventArg"] holds a complete condition, which is appended after the status
			// test; it must be present.
			cmd.CommandText=cmd.CommandText+"  from 采购进货_订单子表 where (状态='OP' or 状态='IN') and  "+Session["EventArg"].ToString();
			this.sqlConnection1.Open();
			SqlDataReader dataReader=cmd.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowAll()
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			cmd.CommandText="SELECT "+this.strs[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+this.strs[i];
			}
			cmd.CommandText=cmd.CommandText+"  from 采购进货_订单子表  where (状态='OP' or 状态='IN')";
			this.sqlConnection1.Open();
			SqlDataReader dataReader=cmd.ExecuteReader();
			ShowDataGrid(dataReader);
			dataReader.Close();
			this.sqlConnection1.Close();
		}
		/// <summary>
		/// Binds straight from the open reader, so callers keep the connection open until this
		/// returns and close the reader and the connection afterwards.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dataReader) 
		{
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex) 
		{
			string strNumber;
			int index;
			index = this.DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1) 
			{
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stockNumber_choose_top.action=\"stockNumber_choose_top.aspx?SelectionNumber={*null*}\";\n"
					+" parent.frames[\"frame_top\"].stockNumber_choose_top.submit()");
			}
			else 
			{
				strNumber=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[0].Text+"."+((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[1].Text;
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].stockNumber_choose_top.action=\"stockNumber_choose_top.aspx?SelectionNumber="+strNumber+"\";\n parent.frames[\"frame_top\"].stockNumber_choose_top.submit()");
			}

		}

		/// <summary>
		/// Uses the first selected row rather than the row index passed in, and builds the same
		/// order.line key as a single click. It returns the key in Session["thingNumber"] and sets
		/// returnValue to SubmitForm before closing the window, so the opener can read it.
		/// </summary>
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			string strNumber;

			int index;
			index = DataGridPro1.GetFirstSelectedItemIndex();
			strNumber=((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[0].Text+"."+((System.Web.UI.WebControls.TableRow)(DataGridPro1.theDataGrid.Items[index])).Cells[1].Text;
			Session.Add("thingNumber",strNumber);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);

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
			this.Init += new System.EventHandler(this.stockNumber_choose_main_Init);
		}
		#endregion

		/// <summary>
		/// Runs during Init, before Page_Load, so strs and the grid columns exist for every query;
		/// the columns are rebuilt on each request.
		/// </summary>
		private void stockNumber_choose_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;
			if (!this.IsPostBack)
			{
				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			//初始化该页面的显示项
			//显示列的字符数组
			this.strs=new string[8];	
			strs[0]="采购订单号";
			strs[1]="行号";
			strs[2]="物料编号";
			strs[3]="采购单位";
			strs[4]="数量";
			strs[5]="预交日期";
			strs[6]="供应商";
			strs[7]="状态";
			//设置DataGrid的显示属性
			System.Web.UI.WebControls.BoundColumn usercolumn;
			for(int i=0;i<=this.strs.GetUpperBound(0);i++)
			{
				usercolumn=new System.Web.UI.WebControls.BoundColumn();
				usercolumn.HeaderText=strs[i];
				// The header keeps the text 行号, but the bound field and every later SELECT use
				// 采购订单行号, because strs[1] is replaced here.
				if(i==1) strs[i]="采购订单行号";
				// The due-date column is shown in short date format.
				if(i==5) usercolumn.DataFormatString="{0:d}";
				usercolumn.DataField=strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(usercolumn);
			}

		}
	}
}
