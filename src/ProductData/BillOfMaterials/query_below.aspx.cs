/*
 * Turns a product structure into a flat indented list in memory: two whole-table reads, the links
 * (optionally limited to one date) and the item names, feed a recursive walk from the queried
 * item, and the result is kept in ViewState. Page_Load does nothing on the first request; on
 * postback it reads and clears Session["Event"] and dispatches to the search, filter, print or
 * output routine, or to ShowAll by default. Search and filter work on the ViewState copy, while
 * Print and Output rebind through ShowAll first.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 产品结构简单查询的结构列表：query_main 的物料编号（及日期：只列那天有效的子项）交来
	/// Session["QueryBomID"]/["QueryBomDate"]，按产品结构查询（bomquery_main）的样子逐层列出它的
	/// 父项-子项；列出后让 query_top 的按钮可用（TreeClick），它的搜索、筛选、设置、输出、打印
	/// 经 query_main 以 Session["Event"] 交到这里。
	/// </summary>
	public class query_below : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Filled by InitData and AddChildren for this request only; what survives postbacks is the
		/// copy kept in ViewState.
		/// </summary>
		protected DataTable tblShowBom=new DataTable();

		/// <summary>层次：每级一个点，再写级数（同 bomquery_main）</summary>
		private string set_Depth(int iLevel)
		{
			// strX starts null and concatenation treats it as empty, so level 2 gives " .  . 2"
			// and level 0 gives "0".
			string strX=null;
			for (int i=0;i<iLevel;i++)
				strX+=" . ";
			strX+=iLevel;
			return strX;
		}

		private void InitData()
		{
			// Column names must match the field names set in query_below_Init, since the grid
			// binds by those names.
			tblShowBom.Columns.Add(new DataColumn("层次",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料编号",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("物料名称",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("单位名称",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("子项编号",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("子项名称",typeof(string)));
			tblShowBom.Columns.Add(new DataColumn("构成数量",typeof(float)));
			tblShowBom.Columns.Add(new DataColumn("产品配制",typeof(string)));
		}

		/// <summary>
		/// strParent 的子项逐层加入列表（深度优先）；path 是从所查物料到 strParent 的各级，子项
		/// 又在其中就是结构嵌套，返回 false。
		/// </summary>
		private bool AddChildren(DataTable tblLinks,DataTable tblItems,string strParent,int iLevel,ArrayList path)
		{
			// Single quotes are doubled because DataTable.Select takes an expression with quoted
			// string literals; the parent's name and unit are looked up once and repeated on every
			// child row.
			DataRow[] parent=tblItems.Select("物料编号='"+strParent.Replace("'","''")+"'");
			foreach (DataRow link in tblLinks.Select("父项编号='"+strParent.Replace("'","''")+"'","子项编号"))
			{
				string strChild=link["子项编号"].ToString().Trim();
				// A child already on the path means the structure loops, as in A→B→A; false
				// unwinds every level, and ShowAll shows the nesting alert instead of the list.
				if (path.Contains(strChild))
					return false;
				DataRow newrow=tblShowBom.NewRow();
				newrow["层次"]=set_Depth(iLevel);
				newrow["物料编号"]=strParent;
				if (parent.Length>0)
				{
					newrow["物料名称"]=parent[0]["物料名称"].ToString();
					newrow["单位名称"]=parent[0]["物料单位"].ToString();
				}
				newrow["子项编号"]=strChild;
				DataRow[] child=tblItems.Select("物料编号='"+strChild.Replace("'","''")+"'");
				if (child.Length>0)
					newrow["子项名称"]=child[0]["物料名称"].ToString();
				// A null quantity leaves 构成数量 empty instead of being converted.
				if (link["构成数量"]!=DBNull.Value)
					newrow["构成数量"]=Convert.ToSingle(link["构成数量"]);
				newrow["产品配制"]=link["产品配制"].ToString();
				tblShowBom.Rows.Add(newrow);

				// Pushing before the recursion and popping after it keeps path equal to the chain
				// from the queried item to the current parent, so an item used in two separate
				// branches is still listed under both.
				path.Add(strChild);
				if (!AddChildren(tblLinks,tblItems,strChild,iLevel+1,path))
					return false;
				path.RemoveAt(path.Count-1);
			}
			return true;
		}

		/// <summary>列出所查物料的结构，存入 ViewState 供搜索、筛选和排序</summary>
		private void ShowAll()
		{
			if (Session["ShowFields"]==null)
				return;
			// QueryBomID is consumed below, so every later postback lands here and redraws the
			// saved list with the current ShowFields and OrderField.
			if (Session["QueryBomID"]==null)
			{
				// 没有新查询：重显上次的列表（设置之后按新的显示字段和排序）
				if (ViewState["tblShowBom"]!=null)
					Bind((DataTable)ViewState["tblShowBom"]);
				return;
			}
			string strBomID=Session["QueryBomID"].ToString().Trim();
			string strDate=Session["QueryBomDate"]==null?"":Session["QueryBomDate"].ToString().Trim();
			Session.Remove("QueryBomID");
			Session.Remove("QueryBomDate");
			if (strBomID=="")
				return;

			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="select 父项编号,子项编号,构成数量,产品配制 from 产品结构_结构文件";
			// One @Date parameter serves both bounds: a link counts when its start is null or not
			// after the date and its end is null or not before it.
			if (strDate!="")
			{
				DateTime dDate;
				try
				{
					// An unparsable date shows an alert and leaves the grid as it was, though the
					// query keys have already been removed.
					dDate=Convert.ToDateTime(strDate);
				}
				catch
				{
					JSUtil.Alert(this,"您输入的日期格式有误！");
					return;
				}
				// 只要那天有效的子项
				cmd.CommandText+=" where (生效日期 is null or 生效日期<=@Date) and (失效日期 is null or 失效日期>=@Date)";
				cmd.Parameters.Add(new SqlParameter("@Date",dDate));
			}
			SqlDataAdapter adapter=new SqlDataAdapter(cmd);
			DataTable tblLinks=new DataTable();
			DataTable tblItems=new DataTable();
			adapter.Fill(tblLinks);
			// The command is reused for the item query, so the date parameter is cleared first.
			cmd.Parameters.Clear();
			cmd.CommandText="select 物料档案_基本档案.物料编号,物料名称,物料单位 from 物料档案_基本档案 left join 物料档案_数量档案 on 物料档案_基本档案.物料编号=物料档案_数量档案.物料编号";
			adapter.Fill(tblItems);

			InitData();
			ArrayList path=new ArrayList();
			path.Add(strBomID);
			if (!AddChildren(tblLinks,tblItems,strBomID,0,path))
			{
				JSUtil.Alert(this,"产品结构中有结构嵌套，请先进行结构嵌套检查！");
				return;
			}
			// When nothing is found the saved table is dropped and the grid emptied, so later
			// redraws cannot show an older result.
			if (tblShowBom.Rows.Count==0)
			{
				JSUtil.Alert(this,"此次查询没有查出符合条件的记录项！");
				ViewState.Remove("tblShowBom");
				DataGridPro1.DataSource=null;
				DataGridPro1.DataBind();
				return;
			}
			ViewState["tblShowBom"]=tblShowBom;
			Bind(tblShowBom);
			// 列表有了：顶部的搜索、筛选、设置、输出、打印可用
			Session.Add("TreeClick","yes");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].query_top");
		}

		private void Bind(DataTable tbl)
		{
			// "null" is the setup dialog's no-sort value; any other OrderField is used as a
			// DataView sort expression naming a column.
			if (Session["OrderField"]!=null && Session["OrderField"].ToString()!="null" && Session["OrderField"].ToString()!="")
			{
				DataView view=tbl.DefaultView;
				view.Sort=Session["OrderField"].ToString();
				DataGridPro1.DataSource=view;
			}
			else
				DataGridPro1.DataSource=tbl;
			DataGridPro1.DataBind();
		}

		/// <summary>搜索：只留下有一格含搜索文字的行</summary>
		private void ShowSearchResult()
		{
			if (ViewState["tblShowBom"]==null)
				return;
			// The full list is rebound first so each search starts from every row; rows are only
			// hidden, never removed. The match is case-sensitive, and an empty search text matches
			// every cell, so all rows show.
			Bind((DataTable)ViewState["tblShowBom"]);
			string strSearch=Session["EventArg"]==null?"":Session["EventArg"].ToString();
			for (int k=0;k<DataGridPro1.theDataGrid.Items.Count;k++)
			{
				bool bFound=false;
				for (int p=0;p<DataGridPro1.theDataGrid.Items[k].Cells.Count;p++)
					if (DataGridPro1.theDataGrid.Items[k].Cells[p].Text.IndexOf(strSearch)!=-1)
						bFound=true;
				DataGridPro1.theDataGrid.Items[k].Visible=bFound;
			}
		}

		/// <summary>筛选：EventArg 是筛选对话框拼出的条件</summary>
		private void ShowFilterResult()
		{
			if (ViewState["tblShowBom"]==null || Session["EventArg"]==null)
				return;
			DataView view=((DataTable)ViewState["tblShowBom"]).DefaultView;
			try
			{
				// The clause is used as a DataView RowFilter expression; an invalid one throws and
				// ends in the alert. Filtering always starts from the full saved list, not the
				// last search.
				view.RowFilter=Session["EventArg"].ToString();
			}
			catch
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}
			DataGridPro1.DataSource=view;
			DataGridPro1.DataBind();
		}

		private void Output()
		{
			// The export table is built from the grid itself and left in Session under dtOutputSrc
			// for the dialog opened next.
			DataTable tblOutput=DataGridPro1.GenSourceTable();
			tblOutput.TableName="产品结构_查询结果";
			Session["dtOutputSrc"]=tblOutput;
			JSUtil.OpenDialog(this,"../../CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx",500,300);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			// cols is sized for all columns but only visible ones are filled, and cnt limits the
			// join: 3 visible columns out of 8 give three quoted col strings joined by +.
			string[] cols=new string[theDataGrid.Columns.Count];
			int cnt=0;
			for (int i=0;i<theDataGrid.Columns.Count;i++)
				if (theDataGrid.Columns[i].Visible)
					cols[cnt++]="\"<col colKey='"+theDataGrid.Columns[i].HeaderText+"' colWidth='100' colSelect='block'/>\"";
			JSUtil.ExecuteStartup(this,"SetColWidth="+String.Join("+",cols,0,cnt)+";\ntitle1=\"产品结构_查询结果\";\nPrint(\"产品结构_查询结果\");");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
				return;
			// The event is read and cleared so each request handles it once; with no event the
			// page falls back to a plain redraw through ShowAll.
			string strEvent=Session["Event"]==null?"ShowAll":Session["Event"].ToString();
			Session["Event"]=null;
			switch (strEvent)
			{
				case "Search":
					ShowSearchResult();
					break;
				case "Filter":
					ShowFilterResult();
					break;
				case "Print":
					// ShowAll runs first so the grid holds the current list, or the fresh query
					// when one is pending, before it is printed.
					ShowAll();
					Print(DataGridPro1.theDataGrid);
					break;
				case "Output":
					ShowAll();
					Output();
					break;
				default:
					ShowAll();
					break;
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Init += new System.EventHandler(this.query_below_Init);
		}
		#endregion

		private void query_below_Init(object sender, System.EventArgs e)
		{
			// On the first request the Session keys shared with the setup and filter pages are
			// reset to this page's column list and any pending query is dropped; 层次 goes into
			// NoOrderFields so it is never offered as a sort key.
			if (!IsPostBack)
			{
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("QueryBomID");
				Session.Remove("QueryBomDate");
				string[] strC=new string[]{"层次","物料编号","物料名称","单位名称","子项编号","子项名称","构成数量","产品配制"};
				Session.Add("AllFields",strC);
				Session.Add("ShowFields",strC);
				Session.Add("KeyField",strC[1]);
				Session.Add("NoOrderFields","{*"+strC[0]+"*}");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			// Row selection is turned off, and columns are added on every request from the current
			// ShowFields.
			DataGridPro1.bAllowSelection=false;
			string[] sshow=(string[])Session["ShowFields"];
			for (int i=0;sshow!=null && i<=sshow.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=sshow[i];
				boundColumn.DataField=sshow[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}
	}
}
