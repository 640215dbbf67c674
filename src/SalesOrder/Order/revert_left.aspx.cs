/*
 * Left frame listing the sales orders whose header or any line has status 'CL'. ShowAll queries
 * the orders, adds labels to status codes and currency names, and keeps the result in ViewState as
 * "tblShowBom". Search and filter then work on that stored table without a new query. Choosing an
 * order puts its number in Session under "strSelectMain" and "strSelectBelow" and submits the top
 * frame. It also reloads the main and below frames; revert_below reads "strSelectBelow" on its
 * next load. Commands arrive as Session["Event"] plus Session["EventArg"], and the event key is
 * cleared once handled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.SalesOrder.Order
{
	/// <summary>
	/// revert_left 的摘要说明。
	/// </summary>

	public class revert_left : System.Web.UI.Page
	{
		protected DataGridPro DataGridPro1;
		/// <summary>
		/// A new connection is created for each request, so ShowAll can call Open without closing
		/// first.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns the 货币符号 of the first currency row whose name matches, or null if none matches.
		/// ShowAll calls it once for each row that has a currency name.
		/// </summary>
		private string GetIDByName(string strName)
		{
			string strID=null;

			SqlCommand mycommand=new SqlCommand();
			mycommand.Connection=sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();
			mycommand.CommandText="select  货币符号   from  基础信息_货币种类  where   货币名称=@name";
			mycommand.Parameters.Add(new SqlParameter("@name", strName));
			SqlDataReader reader2=mycommand.ExecuteReader();
			while (reader2.Read())
			{
				strID=reader2[0].ToString().Trim();

				// Only the first matching row is used.
				break;
			}
			reader2.Close();
			sqlConnection1.Close();
			return strID;

		}

		private void ShowAll()
		{
			string [] szColumns=new string[4];
			//数组值跟表达式中的数据顺序要一致
			szColumns[0]="DISTINCT  销售订单_订单主表.销售订单号";
			// Builds the date from DATENAME parts, so the month part is the month's name, not its
			// number.
			szColumns[1]="DATENAME(yyyy, 单据日期) + '-' + DATENAME(mm, 单据日期) + '-' + DATENAME(day, 单据日期)  AS  单据日期";
			szColumns[2]="货币名称";
			szColumns[3]="销售订单_订单主表.状态";

			DataSet ds = new DataSet();

			DataTable tblItemBrand = null;

			SqlDataAdapter sqlda=new SqlDataAdapter();
			SqlCommand mycommand=new SqlCommand();
			sqlda.SelectCommand=mycommand;
			mycommand.Connection=sqlConnection1;
			
			sqlConnection1.Open();

			mycommand.CommandText="select "+szColumns[0];
			for (int i=1;i<=szColumns.GetUpperBound(0);i++)
			{
				mycommand.CommandText=mycommand.CommandText+","+szColumns[i];
			}

			//条件筛选
			mycommand.CommandText=mycommand.CommandText
				+" FROM   销售订单_订单主表  INNER JOIN  销售订单_订单子表  ON  销售订单_订单主表.销售订单号=销售订单_订单子表.销售订单号    where   销售订单_订单主表.状态='CL '  or  销售订单_订单子表.状态='CL ' ";
			sqlda.Fill(ds);
			tblItemBrand=ds.Tables[0];
			sqlConnection1.Close();
			
			//读出状态并转换成中文
			for (int i=0;i<tblItemBrand.Rows.Count;i++)
			{
				// Codes are replaced with labeled text such as "CL.已关闭"; other codes are left as
				// they are.
				if (tblItemBrand.Rows[i]["状态"].ToString().Trim()=="OP")
				{
					tblItemBrand.Rows[i]["状态"]="OP.已审核";
				}
				else if (tblItemBrand.Rows[i]["状态"].ToString().Trim()=="CL")
				{
					tblItemBrand.Rows[i]["状态"]="CL.已关闭";
				}
				if ((tblItemBrand.Rows[i]["货币名称"].ToString().Trim())!="")
				{
					// The symbol is appended after a dot. If no symbol is found, null concatenates
					// as empty, giving the name followed by ".".
					tblItemBrand.Rows[i]["货币名称"]=tblItemBrand.Rows[i]["货币名称"].ToString().Trim()+"."+GetIDByName(tblItemBrand.Rows[i]["货币名称"].ToString().Trim());
				}
			}
			
			// The stored table holds the labeled text, so search and filter match against what the
			// grid shows.
			this.ViewState.Add("tblShowBom" ,tblItemBrand);
			DataGridPro1.DataSource=tblItemBrand;
			DataGridPro1.DataBind();
		}

		private void ShowSearchResult()
		{
			if (this.ViewState["tblShowBom"]==null)
			{
				return;
			}

			// Works on a copy so that removing rows leaves the stored full list intact.
			DataTable dt=((DataTable)this.ViewState["tblShowBom"]).Copy();

			string strSearchKey=null;
			bool bMatch=false;

			if (Session["EventArg"]!=null)
			{
				strSearchKey=Session["EventArg"].ToString();
				Session.Remove("EventArg");
			}

			//进行搜索记录筛选,如果搜索一行中所有列,没有找到，就把这一行删除！

			for (int i=0 ; i<dt.Rows.Count ; i++)
			{
				bMatch=false;
				for (int j=0 ; j<dt.Columns.Count ; j++)
				{
					// A row is kept if any cell contains the key as a substring.
					if (dt.Rows[i][j].ToString().IndexOf(strSearchKey)!=-1)
					{
						bMatch=true;
						break;
					}					
				}
				if (!bMatch)
				{
					dt.Rows.RemoveAt(i);
					// Stepping back after RemoveAt makes the loop check the row that moved into
					// this index.
					i--;
				}
			}

			//生成DataGrid,数据绑定
			this.DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();

		}

		private void ShowFilterResult()
		{
			if (this.ViewState["tblShowBom"]==null)
				return;
			if (Session["EventArg"]==null)
				return;

			DataTable dt=(DataTable)this.ViewState["tblShowBom"];

			// EventArg is used as a DataTable.Select filter expression over the stored table.
			DataRow[] rowFilter=dt.Select(Session["EventArg"].ToString());

			DataTable dtNew = new DataTable();
			//初始化生成dtNew
			for (int i=0 ; i<dt.Columns.Count ; i++)
			{
				// The new table copies the column names but types every column as string, and each
				// value is copied with ToString.
				dtNew.Columns.Add(new System.Data.DataColumn(dt.Columns[i].ColumnName, typeof(string)));
			}

			//把过滤后的行给dtNew
			for (int i=0 ; i<=rowFilter.GetUpperBound(0) ; i++)
			{
				DataRow dRow=dtNew.NewRow();
				for (int j=0 ; j<dtNew.Columns.Count ; j++)
				{
					dRow[j]=rowFilter[i][j].ToString();
				}
				dtNew.Rows.Add(dRow);
			}

			this.DataGridPro1.DataSource=dtNew;
			DataGridPro1.DataBind();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int i=iMouseClickedRowIndex;

			if (i==-1)
			{
				return;
			}

			// Cell 0 holds the order number, in the column order built by revert_left_Init.
			string strTheNumber=DataGridPro1.theDataGrid.Items[i].Cells[0].Text.ToString().Trim();

			//把id存入session变量中
			Session.Add("strSelectMain" , strTheNumber);
			Session.Add("strSelectBelow" , strTheNumber);
			
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].revert_top");
			// These startup scripts reload the main and below frames, so they read the session
			// keys set above.
			JSUtil.ExecuteStartup(this , " this.parent.document.frames[\"frame_main\"].location=\"revert_main.aspx\"");
			JSUtil.ExecuteStartup(this , " this.parent.document.frames[\"frame_below\"].location=\"revert_below.aspx\"");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//登陆处理
			if((Session["uid"]==null) || (Session["uid"].ToString()==""))
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// The query runs only on the first GET; postbacks rely on the grid and the ViewState
			// table.
			if (!this.IsPostBack)
			{
				this.DataGridPro1.szColumnsWidth="70,70,70,60";
				ShowAll();
			}

			// Attached on every request, because event subscriptions are not kept between
			// requests.
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Hands the stored table over as Session["tblShowFilter"], submits the top frame, and
			// returns without handling events on this load.
			if (Session["strFilter"]!=null)
			{
				Session.Remove("strFilter");
				if (this.ViewState["tblShowBom"]!=null)
				{
					DataTable dt=(DataTable)this.ViewState["tblShowBom"];

					Session.Add("tblShowFilter",dt);

					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].revert_top");
				}
				return;
			}

			// Each known event clears Session["Event"] after running; any other value is left in
			// session.
			if (Session["Event"]!=null)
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
						Session["Event"]=null;
						break;

				}
			}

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
			this.ID="close_left";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.revert_left_Init);

		}
		#endregion

		/// <summary>
		/// Creates the four bound columns on every request. Their names must match the aliases in
		/// ShowAll's select list for binding to work.
		/// </summary>
		private void revert_left_Init(object sender, System.EventArgs e)
		{
			string [] szColumns=new string[4];
			szColumns[0]="销售订单号";
			szColumns[1]="单据日期";
			szColumns[2]="货币名称";
			szColumns[3]="状态";
			BoundColumn bc;
			this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection=false;
			for (int i=0;i<=szColumns.GetUpperBound(0);i++)
			{
				bc=new BoundColumn();

				bc.HeaderText=szColumns[i];
				bc.DataField=szColumns[i];
				
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
