/*
 * Backs the lower frame of a material picker. It lists rows of 物料档案_基本档案 in a single-select grid
 * and reports the chosen row to the toolbar page in frame_top. The Init handler fills strs, which
 * defines both the grid columns and every SELECT list, so it has to run before Page_Load.
 * Page_Load loads all rows once, then reruns a query whenever Session["Event"] holds ShowAll,
 * Search or Filter. A click posts the first cell to frame_top, and a double click stores it in
 * Session["thingNumber"] and closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra;
using brametra.CustomControl;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// goodsNumberA_choose_main 的摘要说明。
	/// </summary>
	public class goodsNumberA_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenWhere;
		/// <summary>
		/// Shared by all three query methods. Each one opens it, binds the grid through a reader
		/// and closes it again.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

			if (!(this.Page.IsPostBack))
			{
				//更新WHERE
				if (Session["strWhere"]!=null)
					HiddenWhere.Value=Session["strWhere"].ToString();
				else HiddenWhere.Value="";
				ViewState["strWhere"] = HiddenWhere.Value;
				
				ShowAll(ViewState["strWhere"].ToString());
			}
			// Each branch clears the event once it has run, so a later postback does not repeat
			// the same query.
			if (Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
						Session["Event"]=null;
						ShowAll(ViewState["strWhere"].ToString());
						break;
					case "Search":
						ShowSearchResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult(ViewState["strWhere"].ToString());
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}
		private void ShowSearchResult(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			objCommand.CommandText = "SELECT "+strs[0];
			for(int iArrayCol=1; iArrayCol<= strs.GetUpperBound(0);iArrayCol++) objCommand.CommandText +=","+strs[iArrayCol];
			objCommand.CommandText +="  from  物料档案_基本档案  where  ("+strs[0]+"  like @EventArg";
			// Runs j = 1 and 2 only, since GetUpperBound is 3. So strs[1] and strs[2] join the
			// LIKE test, and strs[3] is matched by equality on the next line.
			for(int j=1; j<strs.GetUpperBound(0);j++) objCommand.CommandText +=" or "+strs[j]+" like @EventArg";
			objCommand.CommandText +=" or "+strs[3]+"=@EventCode)";
			objCommand.Parameters.Add(new SqlParameter("@EventArg","%"+Session["EventArg"].ToString()+"%"));
			// Turns each display label back into its one-letter stored code, the reverse of
			// DataGridPro1_ItemDataBound, so searching by label still finds rows. Other text
			// passes through unchanged.
			objCommand.Parameters.Add(new SqlParameter("@EventCode",Session["EventArg"].ToString().Replace("采购","P").Replace("自制","M").Replace("外协","W").Replace("成品","C")));
			if (strWhere!="") objCommand.CommandText += " and   ( "+strWhere+")";
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowFilterResult(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			objCommand.CommandText = "SELECT "+strs[0];
			for(int iArrayCol=1; iArrayCol<= strs.GetUpperBound(0);iArrayCol++) objCommand.CommandText +=","+strs[iArrayCol];
			// Here Session["EventArg"] is SQL condition text, not a search term. With strWhere "x"
			// the query ends "where (arg) and   (x)"; with an empty strWhere it ends "where
			// (arg)".
			objCommand.CommandText +="  from  物料档案_基本档案 where (" + Session["EventArg"].ToString();
			if (strWhere!="") objCommand.CommandText +=") and   ("+strWhere;
			objCommand.CommandText +=")";
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		private void ShowAll(string strWhere)
		{
			SqlCommand objCommand = new SqlCommand("",sqlConnection1);
			objCommand.CommandText = "SELECT "+strs[0];
			for(int iArrayCol=1; iArrayCol<= strs.GetUpperBound(0);iArrayCol++) objCommand.CommandText +=","+strs[iArrayCol];
			objCommand.CommandText +="  from  物料档案_基本档案";
			if (strWhere!="") objCommand.CommandText +="  where   "+ strWhere;
			sqlConnection1.Open();
			SqlDataReader dataReader = objCommand.ExecuteReader();
			this.ShowDataGrid(dataReader);
			dataReader.Close();
			sqlConnection1.Close();
		}
		void ShowDataGrid(SqlDataReader dataReader)
		{
			// DataBind reads the reader, so callers keep the connection open until this returns.
			DataGridPro1.DataSource = dataReader;
			DataGridPro1.DataBind();
		}
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			if(iRow==-1) 
			{
				// Sends the marker {*null*} rather than an empty value, because the top page
				// ignores an empty SelectionNumber and treats this marker as clearing its
				// selection.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].goodsNumberA_choose_top.action=\"goodsNumberA_choose_top.aspx?SelectionNumber={*null*}\";" +
					"\n parent.frames[\"frame_top\"].goodsNumberA_choose_top.submit()");
				return;
			}
			// Cell 0 holds strs[0], the value handed back as the chosen number. It is URL-encoded
			// for the query string.
			string sel = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[0].Text; 
			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].goodsNumberA_choose_top.action=\"goodsNumberA_choose_top.aspx?SelectionNumber=" + Server.UrlEncode(sel) +"\";" +
				"\n parent.frames[\"frame_top\"].goodsNumberA_choose_top.submit()");
		}
		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			// Reads the row from the grid's selection, not from the double-clicked row arguments.
			int iRow = DataGridPro1.GetFirstSelectedItemIndex();
			string sel = ((TableRow)DataGridPro1.theDataGrid.Items[iRow]).Cells[0].Text; 
			Session.Add("thingNumber",sel);

			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}


		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Cell 3 holds strs[3], the stored code, and is swapped for its label as each row
			// binds. Any other text, such as the header, stays as is.
			TableCell r=((TableRow)e.Item).Cells[3];
			if (r.Text.Trim()=="P")
			r.Text="采购";			
			if (r.Text.Trim()=="M")
				r.Text="自制";			
			if (r.Text.Trim()=="W")
				r.Text="外协";			
			if (r.Text.Trim()=="C")
				r.Text="成品";			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Init handler is attached before base.OnInit
			// raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.goodsNumberA_choose_main_Init);
		}
		#endregion
		/// <summary>
		/// Column names in display and SQL order. Index 0 is the value returned on selection; index
		/// 3 is the code column that search and ItemDataBound handle specially.
		/// </summary>
		protected string[] strs;
		/// <summary>
		/// Runs on every request, postbacks included, so strs is filled before Page_Load and the
		/// query methods use it.
		/// </summary>
		private void goodsNumberA_choose_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound +=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			DataGridPro1.bAllowMultiSelection = false;
			DataGridPro1.szColumnsWidth = "100,120,60,60";
			if (! Page.IsPostBack)
			{
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}			
			strs = new string[4];
			strs[0]="物料编号";
			strs[1]="物料名称";
			strs[2]="物料规格";
			strs[3]="购制";

			for(int iArrayCol=0; iArrayCol<= strs.GetUpperBound(0);iArrayCol++)
			{
				BoundColumn boundColumn = new BoundColumn();
				boundColumn.HeaderText = strs[iArrayCol];
				boundColumn.DataField = strs[iArrayCol];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}	
		}
	}
}
